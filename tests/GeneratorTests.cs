/*
 * Checks the generator catalogue. It covers how a pattern maps to a generator and its options and
 * back, how a column name and type choose a generator, the refusals of option setters, and
 * ColumnDef's type and size rules. GeneratorSet.opts is static, so the test that reads its unique
 * flag sets it first.
 */
using System;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using System.Xml.Serialization;
using common3;
using gencommon;
using Xunit;

/// <summary>
/// The generator catalogue: GeneratorSet, GeneratorOptions and ColumnDef.
/// </summary>
public class GeneratorTests
{
	[Fact]
	public void ColumnGetsGeneratorPatternAndSamples()
	{
		// SetMask gives the column five samples from the mask's column 0. Changing Generator then
		// sets that generator's default pattern and draws new samples.
		Mask mask = Engine.NewMask("email");
		ColumnDef col = new ColumnDef("email", "String", "40");
		col.SetMask(mask, 0);
		Assert.Equal("e-mail", col.Generator);
		Assert.Equal(5, col.Samples.Count);
		Assert.All(col.Samples, s => Assert.Matches(@"^[A-Z][a-z]+(\.[A-Z][a-z]+)?@[a-z-]+\.(com|org)$", s));
		col.Generator = "Random Number";
		Assert.Equal("$RInt()", col.Pattern);
		Assert.All(col.Samples, s => Assert.InRange(int.Parse(s), 0, 32000));
	}

	/// <summary>
	/// Each pattern must survive a round trip, parsed into options and written back unchanged, and
	/// the pattern alone must name its generator. The $Unique rows show that the unique wrapper
	/// travels in the options.
	/// </summary>
	[Theory]
	[InlineData("Random Number", "$RInt(1,50,{0:D3})")]
	[InlineData("Random Number", "$RFloat(1.5,100,2)")]
	[InlineData("Random String", "A{3:10}")]
	[InlineData("Random Date", "$RDate(DD.MM.YYYY,01.01.2000,31.12.2010)")]
	[InlineData("Random Date", "$RDate(YYYY.MM.DD,2000.01.01,2010.12.31) $RTime(LOCAL)")]
	[InlineData("Random Time", "$RTime(HH:MM:SS,08:00:00,17:30:00)")]
	[InlineData("Phone", "\\(NNN\\) NNN NNNN")]
	[InlineData("Random Number", "$Unique($RInt(1,50))")]
	[InlineData("Random String", "$Unique(A{5:10})")]
	[InlineData("Full Name", "$Unique($Lib(FullNames))")]
	[InlineData("ZIP Code", "$Unique(NNNNN)")]
	[InlineData("Phone", "$Unique(\\(NNN\\) NNN NNNN)")]
	public void OptionsComeFromAndGoBackToThePattern(string generator, string pattern)
	{
		// LOCAL is replaced by the format that C3Globals.LocalTimeFormat returns, and the round
		// trip must keep that too.
		pattern = pattern.Replace("LOCAL", C3Globals.LocalTimeFormat());
		GeneratorOptions opts = new GeneratorOptions();
		GeneratorSet.OptionsByPattern(pattern, ref opts);
		Assert.Equal(pattern, GeneratorSet.OptionsToPattern(generator, opts));
		Assert.Equal(generator, GeneratorSet.GeneratorByPattern(pattern));
	}

	[Fact]
	public void OptionsFollowOnlyTheLatestPattern()
	{
		GeneratorSet.opts.IsUnique = false;
		GeneratorOptions opts = new GeneratorOptions();
		// A unique pattern sets IsUnique in the options passed by ref, not in the shared
		// GeneratorSet.opts. The next pattern replaces everything, the float digits and unique
		// flag included.
		GeneratorSet.OptionsByPattern("$Unique($RFloat(,100,2))", ref opts);
		Assert.False(GeneratorSet.opts.IsUnique);
		GeneratorSet.OptionsByPattern("$RInt(1,50)", ref opts);
		Assert.Equal("$RInt(1,50)", GeneratorSet.OptionsToPattern("Random Number", opts));
		// A To below From is raised to From: 50 and 10 give 50,50. Setting Digits turns the number
		// into $RFloat.
		opts.nFrom = "50";
		opts.nTo = "10";
		Assert.Equal("$RInt(50,50)", GeneratorSet.OptionsToPattern("Random Number", opts));
		opts.Digits = "1";
		Assert.Equal("$RFloat(50,50,1)", GeneratorSet.OptionsToPattern("Random Number", opts));
		opts.IsUnique = true;
		Assert.Equal("", GeneratorSet.OptionsToPattern("Custom Generator", opts));
		// Each date format holds exactly one month part, MM or mon in any case. The output of
		// $RDate must match the format with each letter read as one word character.
		foreach (string format in GeneratorSet.DateFormats)
		{
			Assert.Single(Regex.Matches(format, "MM|mon", RegexOptions.IgnoreCase));
			Assert.Matches("^" + Regex.Replace(format, "[A-Za-z]", @"\w") + "$", Engine.One("$RDate(" + format + ")"));
		}
	}

	[Fact]
	public void EveryPatternNamesItsGenerator()
	{
		// Each generator that is not custom must be found from its own pattern and its pattern
		// from its name, and the pattern must parse into options without throwing. A pattern that
		// mixes parts gives Custom Pattern.
		foreach (OneGenerator gen in GeneratorSet.list.Where(g => !g.IsCustom))
		{
			Assert.Equal(gen.Name, GeneratorSet.GeneratorByPattern(gen.Pattern));
			Assert.Equal(gen.Pattern, GeneratorSet.PatternByGenerator(gen.Name));
			GeneratorOptions opts = new GeneratorOptions();
			GeneratorSet.OptionsByPattern(gen.Pattern, ref opts);
		}
		Assert.Equal("Custom Pattern", GeneratorSet.GeneratorByPattern("NN-$Lib(Colors)"));
		Assert.Equal("", GeneratorSet.PatternByGenerator("No Such Generator"));
		Assert.Matches(@"^\d{1,3}(\.\d{1,3}){3}$", Engine.One(GeneratorSet.PatternByGenerator("IP Address")));
	}

	[Fact]
	public void GeneratorFollowsColumnNameThenType()
	{
		// The column name wins over the type, so Fax gives Phone even as a date. A name that picks
		// nothing leaves the choice to the type, whose letter case does not matter.
		Assert.Equal("Phone", GeneratorSet.GeneratorByColumnName("Fax", "date"));
		Assert.Equal("ZIP Code", GeneratorSet.GeneratorByColumnName("Postal_Code", ""));
		foreach (string type in new[] { "Integer", "float", "double", "number" })
			Assert.Equal("Random Number", GeneratorSet.GeneratorByColumnName("Amount", type));
		Assert.Equal("Random Date", GeneratorSet.GeneratorByColumnName("Born", "Date"));
		Assert.Equal("Random Time", GeneratorSet.GeneratorByColumnName("At", "time"));
		Assert.Equal("Random String", GeneratorSet.GeneratorByColumnName("Code", "blob"));
	}

	static string Refused(Action set)
	{
		return Assert.Throws<ArgumentException>(set).Message;
	}

	[Fact]
	public void OptionsRefuseBadEntries()
	{
		GeneratorOptions o = new GeneratorOptions();
		Assert.Equal("'From' value must be a number", Refused(() => o.nFrom = "ten"));
		Assert.Equal("'To' value must be a number", Refused(() => o.nTo = "1a"));
		Assert.Equal("Length must be a positive integer", Refused(() => o.lFrom = "-1"));
		// Width is refused above 9. Dates and times are checked against the current Format, though
		// a short year such as 20 is taken.
		Assert.Equal("Width must be a positive integer value between 0 and 9", Refused(() => o.Width = "10"));
		Assert.Equal("Digits must be a positive integer value", Refused(() => o.Digits = "-2"));
		o.Format = "DD.MM.YYYY";
		Assert.Equal("Date part 'MM' is out of range", Refused(() => o.dFrom = "01.13.2000"));
		o.dTo = "31.12.20";
		Assert.Equal("31.12.20", o.dTo);
		o.Format = "HH:MM:SS";
		Assert.Equal("Time part 'HH' is out of range", Refused(() => o.tTo = "24:00:00"));
		o.tTo = "23:59:59";
		o.Width = "3";
		Assert.Equal("3", o.Width);
	}

	[Fact]
	public void ColumnTypeAndSizeRules()
	{
		// Type names match in any case and come back in one form. A String size of 0 becomes 10,
		// and -5 or 40000 are refused. An Integer has no size, and setting abc throws nothing.
		ColumnDef s = new ColumnDef("Code", "sTRING", "0");
		Assert.Equal("String", s.Type);
		Assert.Equal("10", s.Size);
		Assert.Equal("Column size must be positive integer", Refused(() => s.Size = "-5"));
		Assert.Equal("Column size must be positive integer", Refused(() => s.Size = "40000"));
		ColumnDef n = new ColumnDef("Qty", "integer", "5");
		Assert.Equal("Integer", n.Type);
		Assert.Equal("", n.Size);
		n.Size = "abc";
		Assert.Equal("Random Number", n.Generator);
		// Custom Generator keeps the old pattern and gives no samples while the column has no
		// mask.
		n.Generator = "Custom Generator";
		Assert.Equal("Custom Generator", n.Generator);
		Assert.Equal("$RInt()", n.Pattern);
		Assert.Empty(n.Samples);
		Assert.Equal("", n.Sample);
		n.SetMask(Engine.NewMask("Qty"), 0);
		n.Pattern = "$Nope()";
		// Sizable is left out of serialization here. A saved column must not carry its samples.
		XmlAttributeOverrides noWpf = new XmlAttributeOverrides();
		noWpf.Add(typeof(ColumnDef), "Sizable", new XmlAttributes { XmlIgnore = true });
		StringWriter saved = new StringWriter();
		new XmlSerializer(typeof(ColumnDef), noWpf).Serialize(saved, n);
		Assert.DoesNotContain("Samples", saved.ToString());
	}
}
