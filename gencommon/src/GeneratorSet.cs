/*
 * Holds the fixed catalogue of data generators and the lookups between generator names, pattern
 * strings and editable options. The static constructor fills the generator list, the phone, date
 * and time format lists and the column-name table once, before any member is used.
 * OptionsByPattern parses a pattern into a GeneratorOptions, and OptionsToPattern builds a pattern
 * back from those options, so the two form a round trip for the generators that take options.
 * GeneratorByPattern and GeneratorByColumnName choose a generator name, which HasOptions and
 * PatternByGenerator then match against the list by exact name.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using common3;

namespace gencommon
{
    /// <summary>
    /// Generators Set Class
    /// </summary>
	public class GeneratorSet
	{
		/// <summary>
		/// Format choices for the phone, date and time options, filled once in the static
		/// constructor.
		/// </summary>
		public static List<string> DateFormats=new List<string>();
		public static List<string> TimeFormats=new List<string>();
		public static List<string> PhoneFormats=new List<string>();

		/// <summary>
		/// Maps a lower-cased column name to a generator name; each value equals a Name in list,
		/// and must keep doing so, because lookups by name use exact, case-sensitive comparison.
		/// </summary>
		public static Dictionary<string,string> WellKnown=new Dictionary<string, string>();
		
		/// <summary>
		/// Class-level options object, separate from the opts parameter of OptionsByPattern and
		/// OptionsToPattern, which hides it inside those methods.
		/// </summary>
		public static GeneratorOptions opts=new GeneratorOptions();

		/// <summary>
		/// Generator catalogue, observable so a bound control sees changes; GeneratorByPattern
		/// reads entries by position (0 Random String through 24 Custom Generator), so the
		/// insertion order below is part of its contract.
		/// </summary>
		public static ObservableCollection<OneGenerator> list=new ObservableCollection<OneGenerator>();
        
		static GeneratorSet()
		{
            
			#region Fill List of Generators 

			// Reordering or inserting an entry shifts the fixed indices GeneratorByPattern
			// returns; the third argument marks the generators whose options OptionsByPattern and
			// OptionsToPattern edit.
			list.Add (new OneGenerator("Random String","A{10}",true)); 
			list.Add (new OneGenerator("Random Number","$RInt()",true)); 
			list.Add (new OneGenerator("Random Date","$RDate()",true));
			list.Add (new OneGenerator("Random Time","$RTime()",true));
			list.Add (new OneGenerator("Full Name","$Lib(FullNames)",false));
			list.Add (new OneGenerator("First Name","$Lib(FemaleFirstNames)",false));
			list.Add (new OneGenerator("Last Name","$Lib(LastNames)",false));
			// Same string as the first PhoneFormats entry; OptionsByPattern copies any pattern
			// holding "NNN" into Format, and OptionsToPattern returns Format unchanged for Phone.
			list.Add (new OneGenerator("Phone","\\(NNN\\) NNNNNNN",true));
			// Holds "(Companies,Domain)", which GeneratorByPattern tests before the $Lib block,
			// where its "LastNames" would otherwise make it Last Name.
			list.Add (new OneGenerator("e-mail","$Lib(MaleFirstNames)[.$Lib(LastNames)]\\@$Lib(Companies,Domain)",false));
			list.Add (new OneGenerator("Country","$Lib(Countries)",false));
			list.Add (new OneGenerator("State","$Lib(US_States)",false));
			list.Add (new OneGenerator("City","$Lib(Cities)",false));
			list.Add (new OneGenerator("Street","$Lib(Streets)",false));
			list.Add (new OneGenerator("Region","$Lib(Region)",false));
			list.Add (new OneGenerator("ZIP Code", "NNNNN",false));
			// Starts with "$RInt" yet GeneratorByPattern recognises it by "(1,250)" and
			// "$Lib(Streets)" before its $RInt test; OptionsByPattern leaves it unparsed because
			// it holds "$Lib".
			list.Add (new OneGenerator("Address","$RInt(1,250), $Lib(Streets)",false));
			list.Add (new OneGenerator("Company","$Lib(Companies)",false));
			list.Add (new OneGenerator("Industry","$Lib(Industries)", false));
			list.Add (new OneGenerator("Department","$Lib(Departments)",false));
			list.Add (new OneGenerator("Position","$Lib(Occupations)",false));
			list.Add (new OneGenerator("Web Site","www.$Lib(Companies,Domain)",false));
			// Four $RInt calls; GeneratorByPattern spots it by a second "$RInt" past position 5,
			// and OptionsByPattern skips it for the same reason.
			list.Add (new OneGenerator("IP Address","$RInt(0,255).$RInt(0,255).$RInt(0,255).$RInt(0,255)",false));
			list.Add (new OneGenerator("Month","$Lib(Months)",false));
			list.Add (new OneGenerator("Color","$Lib(Colors)",false));
			
            
			// One-argument constructor: empty pattern, no options, IsCustom set, so
			// PatternByGenerator returns "" for it and OptionsToPattern yields "" with no $Unique
			// wrapper.
			list.Add (new OneGenerator("Custom Generator"));
		
			#endregion

			#region Fill Arrays of Date/Time/Phone formats
			PhoneFormats.Add("\\(NNN\\) NNNNNNN");
			PhoneFormats.Add("\\(NNN\\) NNN NNNN");
			PhoneFormats.Add("NNN NNNNNNN");
			PhoneFormats.Add("NNN NNN NNNN");
			PhoneFormats.Add("NNN NNNN");
			PhoneFormats.Add("+N \\(NNN\\) NNNNNNN");
			PhoneFormats.Add("+N \\(NNN\\) NNN NNNN");
			PhoneFormats.Add("+N NNN NNNNNNN");
			PhoneFormats.Add("+N NNN NNN NNNN");
      
            // value of GeneratorSet.opts.Format property for Random Date generator
			DateFormats.Add("DD.MM.YYYY");
			DateFormats.Add("MM.DD.YYYY");
			DateFormats.Add("DD.MM.YY");
			DateFormats.Add("MM.DD.YY");
			DateFormats.Add("YYYY.MM.DD");
			DateFormats.Add("MM/DD/YYYY");
			DateFormats.Add("DD-mon-YYYY");
			DateFormats.Add("DD-MON-YYYY");

            // value of GeneratorSet.opts.Format property for Random Time generator
			TimeFormats.Add("HH:MM:SS");
			TimeFormats.Add("HH:MM:SS.sss");
			TimeFormats.Add("HH:MM:SS AM");
			TimeFormats.Add("HH:MM:SS.sss AM");
			TimeFormats.Add("HH:MM");
			TimeFormats.Add("HH:MM:SS zz");
			TimeFormats.Add("HH:MM:SS.sss zz");
			TimeFormats.Add("HH:MM:SS AM zz");
			TimeFormats.Add("HH:MM:SS.sss AM zz");
			#endregion

			#region Fill WellKnown
            // key should be lower case and trimmed
			WellKnown.Add("email","e-mail");
			// Dictionary.Add throws on a repeated key, so a duplicate in this table makes the
			// static constructor fail and the type unusable on first access.
			WellKnown.Add("e-mail","e-mail");
			WellKnown.Add("phone","Phone");
			WellKnown.Add("phone no","Phone");
			WellKnown.Add("phoneno","Phone");
			WellKnown.Add("fax","Phone");
			WellKnown.Add("fax no","Phone");
			WellKnown.Add("faxno","Phone");
			WellKnown.Add("address","Address");
			WellKnown.Add("city","City");
			WellKnown.Add("country","Country");
			WellKnown.Add("street","Street");
			WellKnown.Add("zip","ZIP Code");
			WellKnown.Add("zipcode","ZIP Code");
			WellKnown.Add("zip-code","ZIP Code");
			WellKnown.Add("zip_code","ZIP Code");
			WellKnown.Add("postalcode","ZIP Code");
			WellKnown.Add("postal code","ZIP Code");
			WellKnown.Add("postal_code","ZIP Code");
			WellKnown.Add("region","Region");
			WellKnown.Add("company","Company");
			WellKnown.Add("firm","Company");
			WellKnown.Add("organization","Company");
			WellKnown.Add("industry","Industry");
			WellKnown.Add("supplier","Industry");
			WellKnown.Add("shipper","Industry");
			WellKnown.Add("department","Department");
			WellKnown.Add("site","Web Site");
			WellKnown.Add("web site","Web Site");
			WellKnown.Add("url","Web Site");
			WellKnown.Add("homepage","Web Site");
			WellKnown.Add("website","Web Site");
			WellKnown.Add("web-site","Web Site");
			WellKnown.Add("position","Position");
			WellKnown.Add("occupation","Position");
			WellKnown.Add("profession","Position");
			WellKnown.Add("name","Full Name");
			WellKnown.Add("fullname","Full Name");
			WellKnown.Add("full name","Full Name");
			WellKnown.Add("firstname","First Name");
			WellKnown.Add("first name","First Name");
			WellKnown.Add("first_name","First Name");
			WellKnown.Add("lastname","Last Name");
			WellKnown.Add("last name","Last Name");
			WellKnown.Add("last_name","Last Name");
			WellKnown.Add("color","Color");
			WellKnown.Add("state","State");
			WellKnown.Add("ip","IP Address");
			WellKnown.Add("ip address","IP Address");
			WellKnown.Add("ip-address","IP Address");
			WellKnown.Add("ip_address","IP Address");
			#endregion
		}


        /// <summary>
        /// The pattern inside "$Unique(...)", without the prefix and its closing ')', or the
        /// pattern itself when it is not wrapped.
        /// </summary>
		static string WithoutUnique(string pattern)
		{
			// Example: "$Unique(A{10})" has length 14 and the prefix length 8, so Substring(8,
			// 14-8-1 = 5) gives "A{10}"; both ends must match, so "$Unique(A{10}" comes back
			// unchanged.
			if (pattern.StartsWith("$Unique(") && pattern.EndsWith(")"))
				return pattern.Substring("$Unique(".Length, pattern.Length - "$Unique(".Length - 1);
			return pattern;
		}

        /// <summary>
        /// Set options initially by pattern during initialization form with pattern 
        /// </summary>
        /// <param name="pattern">Pattern passed</param>
        /// <param name="opts">just a opts set  passed</param>
		public static void OptionsByPattern(string pattern,ref GeneratorOptions opts)
		{		
            string tmp;
			// Options that the pattern does not give keep no value of an earlier pattern.
			opts.nFrom = opts.nTo = opts.Format = opts.Digits = opts.Width = "";
			opts.ShowZeros = opts.DateWithTime = false;
			tmp = WithoutUnique(pattern);
			// IsUnique is true only when a "$Unique(...)" wrapper was actually stripped; all
			// parsing below works on the inner pattern.
			opts.IsUnique = tmp != pattern;
			
			int i;
			string[] sa;
			if (tmp.StartsWith("$RInt")) 
			{
                // Address starts with "$RInt" but also holds "$Lib", and IP Address holds four
                // "$RInt" calls, so both are left unparsed.
                if (tmp.IndexOf("$Lib") > 0 || tmp.IndexOf("$RInt", 5) > 0) return; // dependent values cannot be parsed
                // Example: "$RInt(1,100,{0:D3})" becomes "1,100,{0:D3}" after TrimEnd, which
                // removes every trailing ')', and splits into three parts.
                i = tmp.IndexOf('(');
				if (i>0) 
				{
					sa=tmp.Substring(i+1).TrimEnd(')').Split(',');
					if (sa.Length==0) return ;
					// Split always returns at least one element, so "$RInt()" arrives with [""]
					// and sets nFrom to "0" before returning.
					opts.nFrom = (sa[0].Length==0)?"0":sa[0];
					if (sa.Length==1) return ;
					opts.nTo = (sa[1].Length==0)?"0":sa[1];

					if (sa.Length>2) 
					{
						// A width argument such as "{0:D3}" has length 6, hence > 5; "0:D" is at
						// index 1, so index 4 holds '3' and Width becomes "3". Only that one
						// character is read.
						i = sa[2].IndexOf("0:D");
						if (i>=0 && sa[2].Length>5)
						{
							i+=3;
							opts.Width = sa[2][i].ToString();
							opts.ShowZeros = true;
						}
					}	
				}
			}

			// Example: "$RFloat(1.5,9,2)" sets nFrom "1.5", nTo "9" and Digits "2"; a positive
			// Digits is what makes OptionsToPattern write $RFloat again.
			if (tmp.StartsWith("$RFloat")) 
			{
                i = tmp.IndexOf('(');
				if (i>0) 
				{
					sa=tmp.Substring(i+1).TrimEnd(')').Split(',');
					if (sa.Length==0) return ;
					opts.nFrom = (sa[0].Length==0)?"0":sa[0];
					if (sa.Length==1) return ;
					opts.nTo = (sa[1].Length==0)?"0":sa[1];
					if (sa.Length==2) return ;
					opts.Digits = sa[2];
				}
			}

			// Length range of a random string: "A{10}" has no ':' and sets lFrom "0", lTo "10";
			// "A{3:8}" sets "3" and "8"; "A{}" returns and leaves both untouched.
			if (tmp.StartsWith("A{"))
			{
                i = tmp.IndexOf('{');
				if (i>0) 
				{
					sa=tmp.Substring(i+1).TrimEnd('}').Split(':');
					if (sa.Length==0 || sa[0].Length==0) return ;
					if (sa.Length==1) 
					{
						opts.lFrom="0";
						opts.lTo=sa[0];
					}
					else
					{
						opts.lFrom = sa[0];
						opts.lTo = sa[1];
					}
				}
			}
			
            // Arguments are format, from and to, trimmed of spaces: "$RDate(F,A,B)" sets Format
            // "F", dFrom "A", dTo "B", and a $RTime pattern fills tFrom and tTo instead. A date
            // followed by a time part has that part cut off first, and DateWithTime records that
            // it was there.
            bool isDate=tmp.StartsWith("$RDate"); 
            if (isDate || tmp.StartsWith("$RTime"))
            {
                opts.DateWithTime=isDate && tmp.Contains("$RTime");
                if (opts.DateWithTime)
                {
                    // Looks for the space before "$RTime", the separator that OptionsToPattern
                    // writes.
                    int p=tmp.IndexOf(" $RTime");
                    tmp=tmp.Substring(0,p);
                }
                i = tmp.IndexOf('(');

                if (i>0) 
                {
                    sa=tmp.Substring(i+1).TrimEnd(')').Split(',');
                    if (sa.Length==0 || sa[0].Length==0) return ;
                    opts.Format = sa[0].Trim(' ');
                    if (sa.Length==1 || sa[1].Length==0) return ;
                    if (isDate)
                        opts.dFrom = sa[1].Trim(' ');
                    else
                        opts.tFrom = sa[1].Trim(' ');
                    if (sa.Length==2 || sa[2].Length==0) return ;
                    if (isDate)
                        opts.dTo = sa[2].Trim(' ');
                    else
                        opts.tTo = sa[2].Trim(' ');
                }
            }

			// Matches phone formats and also the ZIP pattern "NNNNN"; the whole unwrapped pattern
			// becomes Format.
			if (tmp.IndexOf("NNN")>=0) 
			{
				opts.Format=tmp;
			}
		}

		/// <summary>
		/// Convert options to generator code (pattern)
		/// </summary>
		          
		public static string OptionsToPattern(string gen,GeneratorOptions opts)
		{
			// Output depends only on gen and opts. A generator with no case below yields its own
			// pattern, which is wrapped in "$Unique()" when unique is set and it is not empty.
			short n=0;
			int i=0,j=0;
			string res="";

			switch(gen)
			{
				case "Random Number":
					// A positive Digits selects $RFloat, otherwise $RInt. Example: nFrom "1.5",
					// nTo "" and Digits "2" parse to 1.5 and 0, nto is raised to 1.5, and the
					// result is "$RFloat(1.5,1.5,2)". A bound equal to 0 is written as an empty
					// slot.
					if (Int16.TryParse(opts.Digits,out n) && n>0) {
			    		float nfrom=0,nto=0;
						float.TryParse(opts.nFrom, out nfrom);
						float.TryParse(opts.nTo,out nto);
						if (nto<nfrom) nto=nfrom;
						res=string.Format("$RFloat({0},{1},{2})",
						                  (nfrom!=0)?opts.nFrom:"",(nto!=0)?(nto==nfrom?opts.nFrom:opts.nTo):"",n);					
						} else {
						
						// Text that does not parse leaves 0. Example: nFrom "5", nTo "20",
						// ShowZeros with Width "3" give "$RInt(5,20,{0:D3})"; nFrom "0", nTo "9"
						// give "$RInt(,9)".
						Int32.TryParse(opts.nFrom,out i);
						Int32.TryParse(opts.nTo,out j);
						if (j<i) j=i;
						string W=(opts.ShowZeros)?string.Format(",{{0:D{0}}}",opts.Width):"";
						res=string.Format("$RInt({0},{1}{2})",(i!=0)?opts.nFrom:"",(j!=0)?(j==i?opts.nFrom:opts.nTo):"",W);
					} break;
				case "Random String": 
					// Example: lFrom "3" and lTo "" give i = 3 and j = 0, which is raised to 3, so
					// "A{3:3}"; "A{10}" read by OptionsByPattern comes back as "A{0:10}".
					Int32.TryParse(opts.lFrom,out i);
					Int32.TryParse(opts.lTo,out j);
					if (j<i) j=i;					
					res=(j==i)?string.Format("A{{{0}:{0}}}",i):string.Format("A{{{0}:{1}}}",i,j);
					break;
				case "Random Date": 
					// Writes the three date fields as they are, empty ones included, e.g.
					// "$RDate(DD.MM.YYYY,,)"; DateWithTime appends " $RTime(...)" with a format
					// from C3Globals.LocalTimeFormat(), which OptionsByPattern later cuts off.
					res=string.Format("$RDate({0},{1},{2})",opts.Format,opts.dFrom,opts.dTo);
					if (opts.DateWithTime) res+=string.Format(" $RTime({0})",C3Globals.LocalTimeFormat());
					break;
				case "Random Time": 
					res=string.Format("$RTime({0},{1},{2})",opts.Format,opts.tFrom,opts.tTo);
					break;
				case "Phone" : 
					// A phone's only option is its format string, which is therefore the whole
					// pattern.
					res=opts.Format; break;
				default:
					// Generators without options take their catalogue pattern; an unknown name
					// gives "".
					res=PatternByGenerator(gen); break;
			}
			if (opts.IsUnique && res.Length>0)
				return "$Unique("+res+")";
			
			return res;
		}

		/// <summary>
		/// Check if generator need any options
		/// </summary>
		public static bool HasOptions(string genName)
		{
			// Linear search by exact, case-sensitive name; the first match wins, and an unknown
			// name yields false.
			foreach(OneGenerator gen in list)
				if (genName == gen.Name)
					return gen.HasOptions;
            return false;
		}

        /// <summary>
        /// Return a generator patter by generator name
        /// </summary>
		public static string PatternByGenerator(string gen)
		{
			// Exact-name search; an unknown name and Custom Generator both give an empty pattern.
			foreach(OneGenerator genr in list)
				if (gen == genr.Name) 
					return genr.Pattern;
			
			return "";
		}

        /// <summary>
        /// Return a Generator name by pattern 
        /// </summary>
		public static string GeneratorByPattern(string sPattern)
		{
			// The checks run in a fixed order because several patterns share tokens, and each hit
			// returns the Name at a fixed list index.
			string pattern = WithoutUnique(sPattern);
			
			// Address goes first, since it also starts with "$RInt" and holds "$Lib(Streets)",
			// which the $RInt and Street tests would otherwise claim.
			if (pattern.Contains("(1,250)") && pattern.Contains("$Lib(Streets)"))
				return list[15].Name;
			// Lower-case "a{" is accepted too.
			if (pattern.StartsWith("A{") || pattern.StartsWith("a{")) return GeneratorSet.list[0].Name;
			if (pattern.StartsWith("$RInt") || pattern.StartsWith("$RFloat")) 
			{
				// A second "$RInt" after the first five characters means IP Address (index 21); a
				// single $RInt or $RFloat is Random Number.
				if (pattern.IndexOf("$RInt",5)>0) 
					return GeneratorSet.list[21].Name;
				return GeneratorSet.list[1].Name;
			}
			if (pattern.StartsWith("$RDate")) return GeneratorSet.list[2].Name;
			if (pattern.StartsWith("$RTime")) return GeneratorSet.list[3].Name;
            // Web Site is checked before e-mail, because both use "(Companies,Domain)".
            if (pattern.StartsWith("www.")) 
                return GeneratorSet.list[20].Name;
            if (pattern.Contains("(Companies,Domain)"))
                return GeneratorSet.list[8].Name;

			// Each library name maps to its catalogue index; a $Lib pattern naming none of these
			// falls through to the phone and ZIP tests.
			if (pattern.StartsWith("$Lib")) 
			{
				if (pattern.Contains("FullNames")) return GeneratorSet.list[4].Name;
				if (pattern.Contains("FemaleFirstNames")) return GeneratorSet.list[5].Name;
				if (pattern.Contains("LastNames")) return GeneratorSet.list[6].Name;
				if (pattern.Contains("Countries")) return GeneratorSet.list[9].Name;
				if (pattern.Contains("US_States")) return GeneratorSet.list[10].Name;
				if (pattern.Contains("Cities")) return GeneratorSet.list[11].Name;
				if (pattern.Contains("Streets")) return GeneratorSet.list[12].Name;
				if (pattern.Contains("Region")) return GeneratorSet.list[13].Name;
				if (pattern.Contains("Companies")) return GeneratorSet.list[16].Name;
				if (pattern.Contains("Industries")) return GeneratorSet.list[17].Name;
				if (pattern.Contains("Departments")) return GeneratorSet.list[18].Name;
				if (pattern.Contains("Occupations")) return GeneratorSet.list[19].Name;
				if (pattern.Contains("Months")) return GeneratorSet.list[22].Name;
				if (pattern.Contains("Colors")) return GeneratorSet.list[23].Name;
			}

			// Phone is recognised by an escaped "(NNN)" or a leading "NNN " or "+N ", which
			// together cover every PhoneFormats entry; only the exact "NNNNN" is ZIP Code.
			if (pattern.Contains("\\(NNN\\)") || pattern.StartsWith("NNN ") || pattern.StartsWith("+N ")) return GeneratorSet.list[7].Name;
			if (pattern== "NNNNN") return GeneratorSet.list[14].Name;

			// Matches no Name in list, so HasOptions gives false and PatternByGenerator gives ""
			// for it.
			return "Custom Pattern"; 
		}

        /// <summary>
        /// Picks a default generator for a table column: the lower-cased name is looked up in
        /// WellKnown first, and then the column type decides. Example: "Salary" of type "Double"
        /// gives Random Number, "Notes" of type "text" gives Random String, and "EMail" gives
        /// e-mail whatever its type.
        /// </summary>
        static public string GeneratorByColumnName(string name, string type)
        {
            string key = name.ToLower();

            if (WellKnown.ContainsKey(key))
                return WellKnown[key];

            switch (type.ToLower())
            {
                case "integer":
                case "float":
                case "double":
                case "number":
                    return "Random Number";
                case "date":
                    return "Random Date";
                case "time":
                    return "Random Time";
            }
            return "Random String";
        }
	}
}
