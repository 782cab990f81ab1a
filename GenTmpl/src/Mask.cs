/*
 * Turns text templates into random test data, one column value at a time. Value walks a template
 * character by character and hands each special character to a helper. N, a, A and X emit random
 * characters, with an optional {…} repeat spec. [..] is kept or dropped at random, <..|..> picks
 * one alternative, @ reads another column's value, and $name(...) calls a built-in or a generator
 * class. Generators are created on the first row and replayed in the same order on later rows, so
 * callers run Initialize, AddColumn per column, Value for each column of a row, EndOfRow, and
 * finally Terminate. One static Random serves every Mask, and a per-column Precompiled cache lets
 * a one-element template skip parsing.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Windows.Forms;
using System.Text;
using System.Globalization;


using GenTmpl;

public sealed class Mask
{
    /// <summary>
    /// Shared by all Mask instances and by FileData; the first Initialize call creates it and later
    /// calls keep it.
    /// </summary>
    public static Random rand;

    /// <summary>
    /// Parallel per-column lists (names, formats, current values, previous values); AddColumn and
    /// DelColumn keep them at matching indexes.
    /// </summary>
    private List<String> names = new List<String>();
    private List<String> valsF = new List<String>();
    private List<String> valsC = new List<String>();
    private List<String> valsP = new List<String>();
    /// <summary>
    /// Cache indexed by column; an entry is appended when a column whose index equals the list's
    /// count is evaluated, and the entry may be null.
    /// </summary>
    private List<Precompiled> prec = new List<Precompiled>();
    /// <summary>
    /// True until EndOfRow; while true, generator functions create new generators, and afterwards
    /// they reuse them.
    /// </summary>
    private Boolean FirstRow;
    private Expression exp;
    /// <summary>
    /// Text captured by the last ')' in any template and written back by '#'; it persists across
    /// calls and columns.
    /// </summary>
    private String BlockValue = "";
    /// <summary>
    /// Position of the next generator to hand out from gens; EndOfRow resets it to 0.
    /// </summary>
    private Int32 iCurGen;
    /// <summary>
    /// Side outputs of Repeater, read by ListChar right after the call.
    /// </summary>
    private Int32 RepeaterMin;
    private Int32 RepeaterMax;
    /// <summary>
    /// Generators in creation order, shared by every column of this mask.
    /// </summary>
    private List<IGenerator> gens;

    private IDB_API db;
    /// <summary>
    /// A fresh NumberFormatInfo, whose number decimal separator is "."; RFloat formats with it, so
    /// output does not depend on the current culture.
    /// </summary>
    private NumberFormatInfo ni = new NumberFormatInfo();

    /// <summary>
    /// Starts with its own connection object, which SetConnection can replace and Terminate closes.
    /// </summary>
    public Mask()
    {
        db = new IDB_API();
        gens = new List<IGenerator>();
        exp = new Expression();
        FirstRow = true;
        ni.CurrencyDecimalSeparator = ".";
    }

    /// <summary>
    /// Returns null for an index out of range instead of throwing.
    /// </summary>
    public IGenerator Generator(Int32 idx)
    {
        if (idx >= 0 && idx < gens.Count) return gens[idx];
        return null;
    }

    /// <summary>
    /// No library path, and a clock-based seed if the shared Random does not exist yet.
    /// </summary>
    public void Initialize()
    {
        Initialize("", 0);
    }

    public void Initialize(String vlpath, Int32 iniVal)
    {
        if (rand == null)
        {
            // A non-zero iniVal gives a repeatable sequence; otherwise clock ticks modulo
            // 536870911 are used, a value that always fits Int32.
            long l = DateTime.Now.Ticks % 536870911;
            rand = new Random(iniVal != 0 ? iniVal : Convert.ToInt32(l));
        }
        names.Clear();
        valsC.Clear();
        valsP.Clear();
        valsF.Clear();
        prec.Clear();
        gens.Clear();

        iCurGen = 0;
        FirstRow = true;
        // An empty path or a missing file leaves the library path as it was.
        if (vlpath.Length > 0 && File.Exists(vlpath))
        {
            LibData.SetLibraryPath(vlpath);
        }
    }

    /// <summary>
    /// Call after each row's columns, so the next row reuses the first row's generators from index
    /// 0.
    /// </summary>
    public void EndOfRow()
    {
        FirstRow = false;
        iCurGen = 0;
    }


    /// <summary>
    /// Generators created afterwards receive this connection through MakeGenerator.
    /// </summary>
    public Boolean SetConnection(IDB_API db)
    {
        this.db = db;
        return true;
    }

    public void AddColumn(String name)
    {
        names.Add(name);
        valsC.Add("");
        valsP.Add("");
        valsF.Add("");
    }

    public void DelColumn(Int32 idx)
    {

        // An index at or past the end of a list leaves that list unchanged.
        if (idx < names.Count) names.RemoveAt(idx);
        if (idx < valsC.Count) valsC.RemoveAt(idx);
        if (idx < valsP.Count) valsP.RemoveAt(idx);
        if (idx < valsF.Count) valsF.RemoveAt(idx);
    }

    /// <summary>
    /// Reads an optional repeat spec after the character at idx: "{n}" draws 1..n, "{=n}" gives
    /// exactly n, and "{min;max}" or "{min:max}" draws min..max. Without '{' right after, it
    /// returns 1 and leaves idx alone. After a spec, idx sits on the closing '}', so the caller's
    /// loop steps past it. RepeaterMin and RepeaterMax receive the range.
    /// </summary>
    private Int32 Repeater(String templ, ref Int32 idx)
    {
        Int32 nTempl = templ.Length;
        Boolean fix = false;
        RepeaterMin = RepeaterMax = 1;

        // Fewer than two characters after idx leave no room for a spec.
        if (idx + 3 > nTempl) return 1;
        if (templ[idx + 1] != '{') return 1;
        idx += 2;
        if (templ[idx] == '=')
        {
            fix = true;
            idx++;
        }
        String sList = "";
        while (idx < nTempl && Char.IsDigit(templ[idx]))
        {
            sList += templ[idx];
            idx++;
        }
        // A template that ends inside "{digits" is an error.
        if (idx >= nTempl) throw new GenException("Repeater", "Parser expects '}' after repeat count.", 13);
        if (templ[idx] == '}')
        {
            Int32 max = 0;
            if (Int32.TryParse(sList, out max))
            {
                if (fix)
                    return RepeaterMin = RepeaterMax = max;
                RepeaterMin = 1;
                RepeaterMax = max;
                // Example "N{5}": rand.Next(5) gives 0..4, so the count is 1..5; "{0}" returns 0.
                return 1 + (max > 0 ? rand.Next(max) : -1);
            }
            return 0;
        }
        if (templ[idx] == ';' || templ[idx] == ':')
        {
            idx++;
            String sList2 = "";
            while (idx < nTempl && Char.IsDigit(templ[idx]))
            {
                sList2 += templ[idx];
                idx++;
            }
            if (idx >= nTempl) throw new GenException("Repeater", "Parser expects '}' after repeat count.", 13);
            if (templ[idx] != '}') return 1;

            Int32 min = 0;
            if (!Int32.TryParse(sList, out min)) min = 0;
            Int32 max = 0;
            if (!Int32.TryParse(sList2, out max)) max = 0;

            // Example "{5;3}": max is not above min, so the count is exactly 5; "{2;4}" returns 2
            // plus Next(3), so 2..4.
            if (max <= min) return RepeaterMin = RepeaterMax = min;
            RepeaterMin = min;
            RepeaterMax = max;
            return min + rand.Next(1 + max - min);
        }
        return 1;
    }

    /// <summary>
    /// Handles "[...]": reads up to the first ']' not preceded by a backslash and leaves idx on it.
    /// </summary>
    private String Optional(String templ, ref Int32 idx)
    {
        String list = "";
        String sep = "";
        Int32 i;
        Int32 n = templ.Length;
        idx++;
        for (i = idx; i < n; i++)
        {
            if (templ[i] == ']' && templ[i - 1] != '\\') break;
            list += templ[i];
        }
        idx = i;
        // The inner text is evaluated before the coin toss, so generators inside it are created
        // and advanced on every row whether or not the text is kept; a draw of 0 drops it and 1
        // keeps it.
        String outV = Value(-1, list, ref sep);
        if (rand.Next(2) <= 0) return "";
        return outV;
    }

    private String Column(String templ, ref Int32 idx, ref String fmt)
    {
        Boolean preValue = false;
        Int32 nTempl = templ.Length, i;

        if (++idx >= nTempl)
            throw new GenException(GenTmpl.GenTmpl.COLUMN, GenTmpl.GenTmpl.BAD_COLUMN, 11);
        if (templ[idx] == '@')
        {
            preValue = true;
            idx++;
        }
        if (idx >= nTempl)
            throw new GenException(GenTmpl.GenTmpl.COLUMN, GenTmpl.GenTmpl.BAD_COLUMN, 11);
        if (templ[idx] == '\'')
        {
            idx++;
            String sList = "";
            // idx ends on the closing quote, or at the end of the template when none follows.
            for (i = idx; i < nTempl; i++)
            {
                if (templ[i] == '\'') break;
                sList += templ[i];
            }
            idx = i;
            // A reference gives nothing when no columns are registered, so standalone masks such
            // as the ones in FileData ignore it.
            if (valsP.Count == 0) return "";
            // Names must match exactly, and the first match wins.
            for (i = 0; i < names.Count; i++)
            {
                if (sList == names[i])
                {
                    fmt = valsF[i];
                    return preValue ? valsP[i] : valsC[i];
                }
            }
            throw new GenException(GenTmpl.GenTmpl.COLUMN, String.Format(GenTmpl.GenTmpl.BAD_COLUMN, sList), 103);
        }
        else
        {
            Char c = templ[idx];
            if (Char.IsDigit(c))
            {
                String sList = c.ToString();
                // Moves idx past the digits and then back one, so the loop's own increment in
                // Value lands on the first character after the number. When the digits end the
                // template, idx is not moved back, because the digit is already the last character.
                while (idx + 1 < templ.Length && Char.IsDigit(templ[++idx]))
                    sList += templ[idx];
                if (!Char.IsDigit(templ[idx])) idx--;
                if (valsP.Count == 0) return "";
                // Convert.ToInt16 throws OverflowException above 32767. "@0" is not found, as a
                // number past the last column is not.
                Int32 col = Convert.ToInt16(sList) - 1;
                if (col >= 0 && col < valsP.Count)
                {
                    fmt = valsF[col];
                    return preValue ? valsP[col] : valsC[col];
                }
                else
                    throw new GenException(GenTmpl.GenTmpl.COLUMN, String.Format(GenTmpl.GenTmpl.BAD_COLUMN, sList), 103);
            }
        }
        throw new GenException(GenTmpl.GenTmpl.COLUMN, GenTmpl.GenTmpl.NO_COL_QUOTE, 12);
    }

    /// <summary>
    /// Handles "&lt;a|b|c&gt;": splits on '|' up to '&gt;', picks one item at random and evaluates
    /// only that item as a template, so "&lt;red|green&gt;" gives "red" or "green". Items after the
    /// last '|' are dropped when '&gt;' is missing. With neither, nothing is collected and code 104
    /// is thrown; "&lt;&gt;" holds one empty item and returns "".
    /// </summary>
    private String List(String templ, ref Int32 idx)
    {
        Int32 i;
        Int32 nTempl = templ.Length;
        String item = "";
        String sep = "";

        ArgList list = new ArgList();

        idx++;
        for (i = idx; i < nTempl; i++)
        {
            if (templ[i] == '>')
            {
                list.Add(item);
                break;
            }
            if (templ[i] == '|')
            {
                list.Add(item);
                item = "";
                continue;
            }
            item += templ[i];

        }
        idx = i;
        if (list.Count == 0) throw new GenException("List", GenTmpl.GenTmpl.EMPTY_LIST, 104);
        return Value(-1, list[rand.Next(list.Count)], ref sep);
    }
    /// <summary>
    /// A function argument without its outer spaces, and without brackets around the whole of it.
    /// </summary>
    private static String Argument(String par)
    {
        par = par.Trim(' ');
        return par.StartsWith("(") && par.EndsWith(")") ? par.Substring(1, par.Length - 2) : par;
    }
    /// <summary>
    /// Parses "$name(args)". Top-level commas split the arguments. Nested parentheses are kept
    /// inside an argument; only its outer spaces, and brackets around the whole of it, are
    /// trimmed. `part` keeps the raw argument text for "$$(...)" expressions.
    /// </summary>
    private String Function(String templ, ref Int32 idx, ref String fmt, out Precompiled oneP)
    {
        Int32 i;
        Int32 nTempl = templ.Length;
        String func = "";
        String par = "";
        String part = "";

        ArgList list = new ArgList();
        list.Clear();
        oneP = null;

        idx++;
        for (i = idx; i < nTempl; i++)
        {
            if (templ[i] == '(') break;
            func += templ[i];
        }
        idx = i + 1;
        // A name without '(' or a '(' that ends the template throws code 10; otherwise idx is on
        // the first argument character.
        if (idx >= nTempl)
            throw new GenException(GenTmpl.GenTmpl.FUNCTION, GenTmpl.GenTmpl.NO_PARAMS, 10);
        // level counts open parentheses: only the ')' that brings it to zero ends the call, and
        // only commas at level 1 split arguments. So "$rint(1,(2))" yields the arguments "1" and
        // "2".
        Int32 level = 1;
        for (i = idx; i < nTempl; i++)
        {
            Char c = templ[i];
            if (c == '(') level++;
            if (c == ')')
            {
                if (--level < 1)
                {
                    // An empty last argument is dropped, so "$f()" has no arguments and "$f(a,)"
                    // has one.
                    if (par.Length > 0)
                    {
                        list.Add(Argument(par));
                    }
                    break;
                }
                par += ')';
                part += ')';
                continue;
            }
            if (c == ',' && level == 1)
            {
                list.Add(Argument(par));
                par = "";
                part += c;
                continue;
            }
            par += c;
            part += c;
        }
        // idx is left on the closing ')'.
        idx = i;
        // Names match regardless of case, except "file", "date" and "time", whose comparisons are
        // case-sensitive. Only rint hands back a Precompiled; every other branch leaves oneP null.
        if (String.Compare(func, "rint", true) == 0)
            return RInt(list, out oneP);
        if (String.Compare(func, "rfloat", true) == 0) return RFloat(list);
        if (String.Compare(func, "rtime", true) == 0) return RTime(list, ref fmt);
        if (String.Compare(func, "rdate", true) == 0) return RDate(list, ref fmt);
        if (String.Compare(func, "inc", true) == 0) return MakeGenerator<IncData>(list);
        if (String.Compare(func, "lib", true) == 0 || String.Compare(func, "library", true) == 0) return MakeGenerator<LibData>(list);
        if (String.Compare(func, "file") == 0) return MakeGenerator<FileData>(list);
        if (String.Compare(func, "filegroup", true) == 0) return MakeGenerator<FileGroupData>(list);
        if (String.Compare(func, "guid", true) == 0) return MakeGUID();
        if (String.Compare(func, "xml", true) == 0) return MakeXML(list);
        if (String.Compare(func, "today", true) == 0) return Today(list, ref fmt);
        if (String.Compare(func, "now", true) == 0) return Now(list, ref fmt);
        if (String.Compare(func, "date") == 0) return Date(list, ref fmt);
        if (String.Compare(func, "time") == 0) return Time(list, ref fmt);
        if (String.Compare(func, "libgroup", true) == 0) return MakeGenerator<LibGroupData>(list);
        if (String.Compare(func, "table", true) == 0) return MakeGenerator<FromTable>(list);
        if (String.Compare(func, "tablegroup", true) == 0) return MakeGenerator<GroupFromTable>(list);
        if (String.Compare(func, "query", true) == 0) return MakeGenerator<ByQuery>(list);
        if (String.Compare(func, "querygroup", true) == 0) return MakeGenerator<GroupByQuery>(list);
        if (String.Compare(func, "msaccess", true) == 0) return MakeGenerator<AccessData>(list);
        if (String.Compare(func, "msexcel", true) == 0) return MakeGenerator<ExcelData>(list);
        if (String.Compare(func, "group", true) == 0) return Group(list);
        if (String.Compare(func, "text", true) == 0) return Text(list);
        if (String.Compare(func, "blob", true) == 0) return MakeGenerator<BlobData>(list);
        if (String.Compare(func, "ifr", true) == 0) return MakeGenerator<IfData>(list);
        if (String.Compare(func, "unique", true) == 0 || String.Compare(func, "uniq", true) == 0) return MakeGenerator<UniqueData>(list);
        // "$$(...)" passes the raw text, inner commas and brackets intact, to the expression
        // evaluator.
        if (func == "$") return Expression(part);
        throw new GenException(GenTmpl.GenTmpl.FUNCTION, String.Format(GenTmpl.GenTmpl.BAD_FUNCTION, func), 100);

    }

    private String MakeGUID()
    {
        return Guid.NewGuid().ToString();
    }

    /// <summary>
    /// text(length): default 128; an argument that is not a number gives length 0, because TryParse
    /// writes 0 on failure.
    /// </summary>
    private String Text(ArgList list)
    {
        Int32 nArgs = list.Count;
        Int32 length = 128;
        if (nArgs >= 1)
            Int32.TryParse(list[0], out length);
        TextMaker tm = new TextMaker();
        return tm.Text(length);
    }

    /// <summary>
    /// rfloat(min, max, decimals, format): min plus a whole draw below the truncated range, plus a
    /// random fraction with the given decimals. For rfloat(1, 5, 2) that is 1 + 0..3 + 0.00..0.99,
    /// so 1.00 to 4.99. Empty arguments keep the defaults 0, 1000000 and 2; unparsable ones give 0.
    /// </summary>
    private String RFloat(ArgList list)
    {
        Int32 nList = list.Count;
        Double dMin = 0, dMax = 1000000;
        Int32 nDecimal = 2;
        String fs = "{0:F}";

        if (nList >= 1 && list[0].Length > 0) Double.TryParse(list[0], out dMin);
        if (nList >= 2 && list[1].Length > 0) Double.TryParse(list[1], out dMax);
        if (nList >= 3 && list[2].Length > 0) Int32.TryParse(list[2], out nDecimal);
        if (nList >= 4) fs = list[3];

        Int32 diff = (Int32)dMax - (Int32)dMin;
        // A max not above min leaves only the fractional draw added to min.
        if (diff <= 0) diff = 0;
        Double dv = dMin;
        if (diff != 0) dv += Convert.ToDouble(rand.Next(diff));
        if (nDecimal > 0)
        {
            Int32 size = 1;
            for (Int32 i = 0; i < nDecimal; i++)
                size *= 10;
            dv += Convert.ToDouble(rand.Next(size)) / size;
        }
        // "{0:F}" prints NumberDecimalDigits decimals, so the value shows the decimals asked for.
        ni.NumberDecimalDigits = nDecimal;
        return string.Format(ni, fs, dv);

    }

    /// <summary>
    /// rint(min, max, format): defaults 0 and 32000; an unparsable min gives 0 and an unparsable
    /// max gives 32000. The result comes from the Precompiled, which is also handed back so Value
    /// can cache it.
    /// </summary>
    private String RInt(ArgList list, out Precompiled oneP)
    {
        Int32 nList = list.Count;
        Int32 min = 0, max = 32000;

        if (nList >= 1)
        {
            if (!Int32.TryParse(list[0], out min))
                min = 0;
            if (nList >= 2 && !Int32.TryParse(list[1], out max))
                max = 32000;
        }
        if (max > min) rand.Next(max - min + 1);

        oneP = new Precompiled(Precompiled.OP_CODE.OP_RINT, min, max, nList >= 3 ? list[2] : "");
        return oneP.Value();
    }

    /// <summary>
    /// Reads two-digit hours, minutes and seconds from str at the positions of "HH", "MM" and "SS"
    /// in fmt. With fmt "HH:MM:SS", "08:30:15" gives 8, 30 and 15. A field missing from fmt, cut
    /// off in str or not numeric gives 0; AM or PM text in str is not read.
    /// </summary>
    public static void ScanTime(String str, String fmt, out Int32 h, out Int32 m, out Int32 s)
    {
        h = m = s = 0;
        Int32 idx = fmt.IndexOf("HH", 0);
        if (idx >= 0 && idx + 1 < str.Length)
            if (!Int32.TryParse(str.Substring(idx, 2), out h)) h = 0;
        idx = fmt.IndexOf("MM", 0);
        if (idx >= 0 && idx + 1 < str.Length)
            if (!Int32.TryParse(str.Substring(idx, 2), out m)) m = 0;
        idx = fmt.IndexOf("SS", 0);
        if (idx >= 0 && idx + 1 < str.Length)
            if (!Int32.TryParse(str.Substring(idx, 2), out s)) s = 0;
    }

    /// <summary>
    /// now(format): the current time written into the HH, MM, SS, sss and AM tokens (default
    /// "HH:MM:SS"); the format is passed out so the column records it.
    /// </summary>
    private String Now(ArgList list, ref String format)
    {
        String fmt = list.Count >= 1 ? list[0] : "HH:MM:SS";
        DateTime dt = DateTime.Now;
        String vh, vm, vs, vms, vap;
        format = fmt;
        // With an "AM" marker the hour is shown on the 12-hour clock, so hour 0 shows 12 AM and
        // hour 13 shows 01 PM.
        Boolean isAmPm = fmt.Contains("AM");
        vap = dt.Hour >= 12 ? "PM" : "AM";
        vh = String.Format("{0:D2}", isAmPm ? (dt.Hour + 11) % 12 + 1 : dt.Hour);
        vm = String.Format("{0:D2}", dt.Minute);
        vs = String.Format("{0:D2}", dt.Second);
        vms = String.Format("{0:D3}", dt.Millisecond);
        return fmt.Replace("HH", vh).Replace("MM", vm).Replace("SS", vs).Replace("sss", vms).Replace("AM", vap);
    }

    /// <summary>
    /// time(value, format): returns the value unchanged and only records the format, default
    /// "HH:MM:SS"; no arguments give "".
    /// </summary>
    private static String Time(ArgList list, ref String fmt)
    {
        fmt = list.Count >= 2 ? list[1] : "HH:MM:SS";
        if (list.Count > 0) return (list[0]);
        return "";
    }

    /// <summary>
    /// rtime(format, lower, upper) gives a random time between inclusive bounds, which ScanTime
    /// reads in the format's own layout. For rtime(HH:MM:SS, 10:30:00, 12:15:30) the hour is
    /// 10..12. Minutes are 30..59 in hour 10 and 0..15 in hour 12. At 12:15 the second is 0..30.
    /// </summary>
    private String RTime(ArgList list, ref String format)
    {
        Int32 nList = list.Count;
        Int32 h, m, s, Lh, Lm, Ls, Uh, Um, Us;
        Int32 ms;
        String sh, sm, ss, sms, sTZ;
        String fmtHHMMSS = nList >= 1 && list[0] != "" ? list[0] : "HH:MM:SS";
        String sLower = nList >= 2 ? list[1] : "00:00:00";
        String sUpper = nList >= 3 ? list[2] : "23:59:59";
        format = fmtHHMMSS;
        Boolean isAmPm = fmtHHMMSS.Contains("AM");

        String sAmpm;
        ScanTime(sLower, fmtHHMMSS, out Lh, out Lm, out Ls);
        ScanTime(sUpper, fmtHHMMSS, out Uh, out Um, out Us);

        // A lower hour at or above the upper one pins the hour to the lower one, with minutes
        // Lm..Um, or Lm alone.
        if (Lh >= Uh)
        {
            h = Uh = Lh;
            if (Lm >= Um) m = Lm;
            else m = Lm + rand.Next(1 + Um - Lm);
        }
        else
        {
            // Both bounds are inclusive: the upper hour runs to the upper minute.
            h = Lh + rand.Next(1 + Uh - Lh);
            if (h == Lh) m = Lm + rand.Next(60 - Lm);
            else if (h == Uh) m = rand.Next(1 + Um);
            else m = rand.Next(60);
        }
        // Seconds start at Ls only at the exact lower minute and stop at Us only at the exact
        // upper minute; when both bounds share a minute, the range is Ls..Us.
        if (h == Lh && m == Lm)
        {
            Int32 crange = 60 - Ls;
            if (h == Uh && m == Um && Us >= Ls) crange = 1 + Us - Ls;
            s = Ls + rand.Next(crange);
        }
        else if (h == Uh && m == Um) s = rand.Next(1 + Us);
        else s = rand.Next(60);

        // Milliseconds 0..999 fill the "sss" token.
        ms = rand.Next(1000);
        sAmpm = h >= 12 ? "PM" : "AM";
        sh = String.Format("{0:D2}", isAmPm ? (h + 11) % 12 + 1 : h);
        sm = String.Format("{0:D2}", m);
        ss = String.Format("{0:D2}", s);
        sms = String.Format("{0:D3}", ms);
        Boolean isTZ = fmtHHMMSS.Contains("zz");
        sTZ = "";
        if (isTZ)
        {
            // The offset sign is "-" or "+", and the hours run 0..10.
            sTZ = String.Format("{0}{1}:00", (rand.Next(2) == 0) ? "-" : "+", rand.Next(11));
        }
        return fmtHHMMSS.Replace("HH", sh).Replace("MM", sm).Replace("SS", ss).Replace("sss", sms).Replace("AM", sAmpm).Replace("zz", sTZ);

    }

    /// <summary>
    /// English abbreviations from "Jan" onward, used to read and write "mon" and "MON".
    /// </summary>
    private static readonly String[] MonthNames = CultureInfo.InvariantCulture.DateTimeFormat.AbbreviatedMonthNames;

    /// <summary>
    /// Reads day, month and year the same way as ScanTime. A day or month that is not a number
    /// gives 1. Two-digit years below 30 become 20xx and the rest 19xx, so "45" gives 1945;
    /// four-digit years of 100 or more are kept. A month written "mon" or "MON" is read as its
    /// English three-letter name in any case. Returns whether the format uses "YYYY".
    /// </summary>
    public static Boolean ScanDate(String str, String fmt, out Int32 d, out Int32 m, out Int32 y)
    {
        Int32 idx;
        Boolean isLong = fmt.IndexOf("YYYY") >= 0;
        // Fields absent from fmt or cut off in str stay 0, so an empty string gives day, month and
        // year 0.
        d = m = y = 0;
        if ((idx = fmt.IndexOf("DD")) >= 0 && idx + 1 < str.Length)
            if (!Int32.TryParse(str.Substring(idx, 2), out d)) d = 1;
        if ((idx = fmt.IndexOf("MM")) >= 0 && idx + 1 < str.Length)
            if (!Int32.TryParse(str.Substring(idx, 2), out m)) m = 1;
        // An unknown name makes FindIndex return -1, which Math.Max turns into January.
        if ((idx = fmt.IndexOf("mon", StringComparison.OrdinalIgnoreCase)) >= 0 && idx + 2 < str.Length)
            m = 1 + Math.Max(0, Array.FindIndex(MonthNames, n => String.Compare(n, str.Substring(idx, 3), true) == 0));
        if ((idx = fmt.IndexOf(isLong ? "YYYY" : "YY")) >= 0 && idx + (isLong ? 3 : 1) < str.Length)
        {
            // A non-numeric year becomes 0 and then 2000.
            if (!Int32.TryParse(str.Substring(idx, isLong ? 4 : 2), out y)) y = 0;
            y += ((isLong && y >= 100) ? 0 : (y < 30 ? 2000 : 1900));
        }
        return isLong;
    }

    /// <summary>
    /// February is always 28 days, even in leap years; 4, 6, 9 and 11 give 30, and every other
    /// value, including 0 or 13, gives 31.
    /// </summary>
    public static Int32 DaysInMonth(Int32 month)
    {
        if (month == 2) return 28;
        switch (month)
        {
            case 4: case 6: case 9: case 11: return 30;
        }
        return 31;
    }

    /// <summary>
    /// today(format): the current date written into DD, MM and YYYY or YY (default "DD.MM.YYYY");
    /// the format is passed out before the year is substituted.
    /// </summary>
    private String Today(ArgList list, ref String format)
    {
        String fmt = list.Count >= 1 ? list[0] : "DD.MM.YYYY";
        Boolean isLong = fmt.IndexOf("YYYY") >= 0;
        DateTime dt = DateTime.Now;
        String vd, vm, vy;
        Int32 y = dt.Year;
        vd = String.Format("{0:D2}", dt.Day);
        vm = String.Format("{0:D2}", dt.Month);
        format = fmt;
        if (isLong)
        {
            vy = String.Format("{0:D4}", y);
            fmt = fmt.Replace("YYYY", vy);
        }
        else
        {
            vy = String.Format("{0:D2}", y % 100);
            fmt = fmt.Replace("YY", vy);
        }
        return fmt.Replace("MM", vm).Replace("DD", vd);
    }

    /// <summary>
    /// date(value, format): returns the value unchanged and only records the format, default
    /// "DD.MM.YYYY".
    /// </summary>
    private String Date(ArgList list, ref String fmt)
    {
        Int32 nList = list.Count;
        fmt = nList >= 2 ? list[1] : "DD.MM.YYYY";
        if (nList > 0) return (list[0]);
        return "";
    }

    /// <summary>
    /// A fixed XML declaration with an empty root element; the arguments are not read.
    /// </summary>
    private String MakeXML(ArgList list)
    {
        return "<?xml version=\"1.0\" encoding=\"UTF-8\"?><xml> </xml>";
    }

    /// <summary>
    /// rdate(format, lower, upper). Without an upper bound the range ends 31.12.2050; without a
    /// lower bound it starts 01.01.1970.
    /// </summary>
    private String RDate(ArgList list, ref String format)
    {
        Int32 nList = list.Count;

        Int32 ymax, ylo;
        Int32 mmax, mlo;
        Int32 dmax, dlo;
        Int32 y, m, d;
        String sfmt = nList >= 1 && list[0] != "" ? list[0] : "DD.MM.YYYY";
        String sLower = nList >= 2 ? list[1] : "";
        String sUpper = nList >= 3 ? list[2] : "";
        // Bounds are read in the output format's layout. With fewer than three arguments, the
        // missing bounds are replaced below after ScanDate has read the empty strings as zeros.
        Boolean isLong = ScanDate(sLower, sfmt, out dlo, out mlo, out ylo);
        ScanDate(sUpper, sfmt, out dmax, out mmax, out ymax);
        format = sfmt;

        if (nList < 3)
        {
            ymax = 2050;
            mmax = 12;
            dmax = 31;
            if (nList < 2)
            {
                ylo = 1970;
                mlo = 1;
                dlo = 1;
            }
        }
        // A lower year at or above the upper one pins the year, with months mlo..mmax.
        if (ylo >= ymax)
        {
            y = ymax = ylo;
            m = mlo + (mlo >= mmax ? 0 : rand.Next(1 + mmax - mlo));
        }
        else
        {
            // Example with ylo 2000, mlo 3, dlo 15 and ymax 2001, mmax 5, dmax 10: the year is
            // 2000 or 2001, months are 3..12 in 2000 and 1..5 in 2001, and days are 15..31 in
            // month 3 of 2000, 1..10 in month 5 of 2001, and otherwise 1 to the month length.
            y = ylo + rand.Next(1 + ymax - ylo);
            // When the year equals the lower year, months run from mlo to 12.
            if (y == ylo) m = mlo + rand.Next(13 - mlo);
            else m = 1 + rand.Next(y == ymax && mmax > 0 ? mmax : 12);
        }
        // When the date falls in the lower bound's month, days run from dlo to the month's end, or
        // to dmax when the upper bound is in the same month.
        if (y == ylo && m == mlo) d = dlo + rand.Next(1 + (y == ymax && m == mmax && dmax >= dlo ? dmax : DaysInMonth(m)) - dlo);
        else if (y == ymax && m == mmax) d = 1 + (dmax > 1 ? rand.Next(dmax) : 0);
        else d = 1 + rand.Next(DaysInMonth(m));

        String vd, vm;
        vd = String.Format("{0:D2}", d);
        vm = String.Format("{0:D2}", m);
        if (isLong) sfmt = sfmt.Replace("YYYY", String.Format("{0:D4}", y));
        else sfmt = sfmt.Replace("YY", String.Format("{0:D2}", y % 100));
        // Month 3 turns "mon" into "mar" and "MON" into "MAR"; a month outside 1..12 falls back to
        // its digits.
        String mon = m >= 1 && m <= 12 ? MonthNames[m - 1] : vm;
        return sfmt.Replace("MM", vm).Replace("DD", vd).Replace("mon", mon.ToLower()).Replace("MON", mon.ToUpper());
    }

    /// <summary>
    /// On the first row, each call appends a new T initialized with the call's arguments and the
    /// connection. On later rows the arguments are ignored and the next generator by position is
    /// used, so "$inc(1) $lib(x)" maps to gens[0] and gens[1] on every row. Every row must
    /// therefore make the same generator calls in the same order across all columns; a row with
    /// more calls than the first fails on the list index.
    /// </summary>
    private String MakeGenerator<T>(ArgList list) where T : IGenerator, new()
    {
        if (FirstRow)
        {
            gens.Add(new T());
            gens[gens.Count - 1].Initialize(list, db);
        }
        return gens[iCurGen++].Value();

    }

    /// <summary>
    /// group(g, col): column col of the first generator whose group number is g. Exactly two
    /// arguments are required (code 102), unparsable numbers become 0, and no match throws code
    /// 101. The generator must already have been created by an earlier call.
    /// </summary>
    private String Group(ArgList list)
    {
        Int32 nList = list.Count;
        if (nList != 2) throw new GenException(GenTmpl.GenTmpl.GROUP, GenTmpl.GenTmpl.GROUP_PARAMS, 102);
        Int32 group;
        if (!Int32.TryParse(list[0], out group))
            group = 0;
        Int32 glen;
        if (!Int32.TryParse(list[1], out glen))
            glen = 0;
        foreach (IGenerator gen in gens)
        {
            if (gen.IsGroup(group))
            {
                return gen.GroupValue(glen);
            }
        }
        throw new GenException(GenTmpl.GenTmpl.GROUP, String.Format(GenTmpl.GenTmpl.GROUP_NOT_FOUND, group), 101);

    }

    /// <summary>
    /// Evaluates a template for column idx, or for no column when idx is -1, as the nested calls
    /// do. The result becomes the column's current value and the old current value moves to
    /// previous. fmt ends as the format set by the last element that sets one, or "".
    /// </summary>
    public String Value(Int32 idx, String templ, ref String fmt)
    {
        // A cached Precompiled whose Pattern equals this template produces the value without any
        // parsing.
        if (idx >= 0 && idx < prec.Count)
        {
            Precompiled pc = prec[idx];
            if (pc != null && pc.Pattern == templ)
            {
                String sv = pc.Value();
                if (idx >= 0 && idx < valsP.Count)
                {
                    valsP[idx] = valsC[idx];
                    valsC[idx] = sv;
                }
                return sv;
            }
        }

        StringBuilder r = new StringBuilder(1024);
        Boolean backSlashed = false;
        Int32 nTempl;
        Int32 b = 0, e = 0;

        Precompiled pCur = null;
        Boolean noPre = false;

        fmt = "";
        nTempl = templ.Length;
        noPre = false;

        for (Int32 i = 0; i < nTempl; i++)
        {

            // The character after a backslash is copied as is, so "\N" gives a literal N.
            if (backSlashed)
            {
                r.Append(templ[i]);
                backSlashed = false;
                continue;
            }
            // pCur is cleared before every character but the last, and noPre turns true once any
            // index past 0 is reached. So the cache only gets a Pattern when one N, a, A or $rint
            // element starting at index 0 consumes the whole template, such as "N{5}" or
            // "$rint(1,9)".
            if (i + 1 < nTempl) pCur = null;
            if (i > 0) noPre = true;
            switch (templ[i])
            {
                case 'N':
                    ListChar(templ, ref i, '0', 10, ref r, out pCur);
                    continue;
                case 'a':
                    ListChar(templ, ref i, 'a', 26, ref r, out pCur);
                    continue;
                case 'A':
                    ListChar(templ, ref i, 'A', 26, ref r, out pCur);
                    continue;
                case 'X':
                    HexDigit(templ, ref i, ref r);
                    continue;
                case '\\':
                    backSlashed = true;
                    continue;
                // '(' and ')' are not copied; they mark a stretch of this call's output that ')'
                // stores in BlockValue and '#' repeats, so "(X{=4})-#" gives something like
                // "3FA0-3FA0".
                case '#':
                    r.Append(BlockValue);
                    continue;
                case '[':
                    r.Append(Optional(templ, ref i));
                    continue;
                case '(':
                    b = r.Length;
                    continue;
                case ')':
                    e = r.Length;
                    BlockValue = r.ToString().Substring(b, e - b);
                    continue;
                case '$':
                    r.Append(Function(templ, ref i, ref fmt, out pCur));
                    continue;
                case '@':
                    r.Append(Column(templ, ref i, ref fmt));
                    continue;
                case '<':
                    r.Append(List(templ, ref i));
                    continue;
            }
            r.Append(templ[i]);
        }
        // A cache entry is added only when idx equals the cache size, so entries line up with
        // columns only if columns are first evaluated in index order. An idx of -1 never adds one.
        if (idx >= prec.Count)
        {
            if (pCur != null && !noPre)
                pCur.Pattern = templ;
            prec.Add(pCur);
        }

        if (idx >= 0 && idx < valsP.Count)
        {
            valsP[idx] = valsC[idx];
            valsC[idx] = r.ToString();
            valsF[idx] = fmt;
        }

        return r.ToString();
    }

    /// <summary>
    /// Closes the connection, if any, and clears the column names, values and generators.
    /// </summary>
    public void Terminate()
    {
        if (db != null)
        {
            db.Close();
        }
        names.Clear();
        valsC.Clear();
        valsP.Clear();
        gens.Clear();

    }
    /// <summary>
    /// Handles N, a and A. Precompiled receives the repeat range from Repeater (not its drawn
    /// count), plus the base character and alphabet size: '0' and 10, or 'a' or 'A' and 26. Its
    /// value is appended, and the Precompiled is handed back for Value's cache.
    /// </summary>
    private void ListChar(String templ, ref int i, Char baseV, Int32 size, ref StringBuilder outV, out Precompiled one)
    {
        Repeater(templ, ref i);
        one = new Precompiled(RepeaterMin, RepeaterMax, baseV, size);
        outV.Append(one.Value());
    }
    /// <summary>
    /// Handles X: appends as many random digits 0-9 and A-F as Repeater draws, so "X{=4}" gives
    /// four; 0x30 is '0' and 0x41 is 'A'.
    /// </summary>
    private void HexDigit(String templ, ref int i, ref StringBuilder outV)
    {
        Int32 nrep = Repeater(templ, ref i);
        for (int k = 0; k < nrep; k++)
        {
            byte r = (byte)rand.Next(16);
            if (r < 10) outV.Append(Convert.ToChar(0x30 + r));
            else outV.Append(Convert.ToChar(0x41 + (r - 10)));
        }
    }
    /// <summary>
    /// Evaluates a "$$(...)" body with the shared Expression object, passing this mask.
    /// </summary>
    private String Expression(String expr)
    {
        return exp.calc(expr, this);
    }

    /// <summary>
    /// Filled on the first TextCRC32 call; only its first 256 entries are used.
    /// </summary>
    private static Boolean inited = false;
    private static UInt32[] Crc32Tab = new UInt32[1024];

    /// <summary>
    /// library.mdb in the executable's folder; every generator passes it to VLibrary when
    /// constructed.
    /// </summary>
    public static String DefLibraryPath()
    {
        String apppath = Application.ExecutablePath;
        return Path.Combine(Path.GetDirectoryName(apppath), "library.mdb");
    }

    /// <summary>
    /// CRC-32 with the reflected polynomial 0xEDB88320 and an all-ones start value, inverted at the
    /// end. It runs over the low byte of each character, so characters above 255 lose their high
    /// byte. Because &amp; binds tighter than ^, the table index is the low byte of crc XOR the
    /// character byte.
    /// </summary>
    public static UInt32 TextCRC32(String str)
    {
        UInt32 U;
        UInt32 i = 0;
        UInt32 crc = 0;
        Int32 k = 0;
        Int32 len = str.Length;
        if (!inited)
        {
            Crc32Tab = new UInt32[1024];
            for (k = 0; k < 256; k++)
            {
                crc = (UInt32)k;
                for (i = 8; i > 0; i--)
                {
                    if ((crc & 1) != 0)
                        crc = (crc >> 1) ^ 0xEDB88320;
                    else
                        crc = crc >> 1;
                }
                Crc32Tab[k] = crc;
            }
            inited = true;
        }
        crc = 0xFFFFFFFF;
        for (k = 0; k < len; k++)
        {
            U = (Byte)str[k];
            crc = Crc32Tab[(byte)crc ^ U & 0xff] ^ ((crc >> 8) & 0x00FFFFFF);
        }
        return ~crc;
    }
}

/// <summary>
/// Carries the failing part's name, message and numeric code; the codes used here are 10 to 13, 100
/// to 104, 1200 and 1201.
/// </summary>
public sealed class GenException : Exception
{
    public String source;
    public String text;
    public Int32 code;

    public GenException(String src, String txt, Int32 rc) : base(txt)
    {
        code = rc;
        source = src;
        text = txt;
    }
}

/// <summary>
/// A string table as a list of rows; IGenerator allocates one as GVals.
/// </summary>
public sealed class VAL_MATRIX : List<List<String>>
{
    public VAL_MATRIX() { }

}

/// <summary>
/// Base of every generator that MakeGenerator creates. Initialize receives the call's arguments and
/// connection once, on the first row, and Value is called for each later use. group defaults to 0,
/// which Group compares against, and GroupValue gives "" unless overridden.
/// </summary>
public abstract class IGenerator
{
    protected Int32 group;
    protected Int32 DefColumn;
    protected Boolean isInited;
    protected Int32 LastGet;
    protected List<String> Vals;
    protected VAL_MATRIX GVals;
    protected IDB_API db;

    public abstract void Initialize(ArgList list, IDB_API dbDef);
    public abstract String Value();
    /// <summary>
    /// Each new generator points VLibrary at the default library file beside the executable.
    /// </summary>
    public IGenerator()
    {
        group = 0;
        Vals = new List<String>();
        GVals = new VAL_MATRIX();
        VLibrary.Initialize(Mask.DefLibraryPath());
        isInited = false;
    }
    public Boolean IsGroup(Int32 gr)
    {
        return gr == group;
    }
    public Int32 GetGroup()
    {
        return group;
    }
    public virtual String GroupValue(Int32 column)
    {
        return "";
    }
}

/// <summary>
/// inc(first, step, format, limit): a counter written with String.Format; the defaults are 1, 1,
/// "{0}" and no limit.
/// </summary>
sealed class IncData : IGenerator
{
    private Int32 CurVal;
    private Int32 Step;
    private Int32 First;
    private Int32 Length;
    private String fmt;
    private Int32 nUsed;
    private Int32 Reuse = 0;
    private String lastVal;

    public override void Initialize(ArgList list, IDB_API dbDef)
    {
        Int32 nList = list.Count;
        Int32 v;

        CurVal = First = (nList >= 1 && Int32.TryParse(list[0], out v) ? v : 1);
        Step = (nList >= 2 && Int32.TryParse(list[1], out v) ? v : 1);
        Length = (nList >= 4 && Int32.TryParse(list[3], out v) ? v : 0);
        fmt = (nList >= 3 && list[2] != "" ? list[2] : "{0}");
    }

    public override String Value()
    {

        // A positive limit bounds the value, not the count: once CurVal passes it the counter
        // restarts at First, so inc(1, 2, {0}, 5) gives 1, 3, 5, 1, 3.
        if (Length > 0 && CurVal > Length) CurVal = First;
        if (Reuse > 1)
        {
            if (nUsed < Reuse)
            {
                nUsed++;
                return lastVal;
            }
            else nUsed = 1;
        }
        lastVal = String.Format(fmt, CurVal);
        CurVal += Step;
        return lastVal;
    }
}

sealed class FileData : IGenerator
{
    private Boolean FileSeq;
    private Boolean isMask;
    private Int32 CurVal;
    private List<Mask> masks = new List<Mask>();

    /// <summary>
    /// file(path, sequential, mask). Loads every line of the file. Sequential mode cycles through
    /// the lines in order, otherwise a line is picked at random; with the mask flag each line is
    /// evaluated as a template, by a mask of its own that keeps that line's generators.
    /// </summary>
    public override void Initialize(ArgList list, IDB_API dbDef)
    {
        masks.Clear();
        isInited = false;
        Int32 nList = list.Count;
        if (nList < 1) throw new GenException("FileData", GenTmpl.GenTmpl.NEED_1_PARAM, 1200);
        FileSeq = isMask = false;
        if (nList >= 2)
            FileSeq = list[1] == "1" || String.Compare(list[1], "true", true) == 0;
        if (nList >= 3)
            isMask = list[2] == "1" || String.Compare(list[2], "true", true) == 0;
        CurVal = 0;
        Vals.Clear();

        try
        {
            String val;
            // The first argument is the file path; FileNotFoundException and
            // DirectoryNotFoundException derive from IOException, so a missing file becomes code
            // 1201.
            StreamReader fl = new StreamReader(list[0]);
            while (!fl.EndOfStream)
            {
                val = fl.ReadLine();
                Vals.Add(val);
            }
            fl.Close();
        }
        catch (IOException e)
        {
            throw new GenException("FileData", String.Format(GenTmpl.GenTmpl.CANT_READ_FILE, list[0], e.Message), 1201);
        }
        // One mask per line; Initialize does not reseed the shared Random, because it already
        // exists by now.
        if (isMask)
        {
            foreach (String line in Vals)
            {
                Mask mask = new Mask();
                mask.Initialize("", 0);
                mask.SetConnection(dbDef);
                masks.Add(mask);
            }
        }

        // An empty file leaves isInited false, so Value returns "".
        isInited = Vals.Count > 0;
    }
    public override String Value()
    {
        if (!isInited) return "";
        String sep = "";
        // Sequential mode reads at CurVal; CurVal advances in both modes and wraps at the line
        // count.
        Int32 k = FileSeq ? CurVal : Mask.rand.Next(Vals.Count);
        String sv = Vals[k];
        CurVal = (CurVal + 1) % Vals.Count;
        if (isMask)
        {
            sv = masks[k].Value(-1, sv, ref sep);
            // EndOfRow lets this line's next evaluation reuse the generators made on its first
            // one.
            masks[k].EndOfRow();
        }
        return sv;
    }
    private void Clear()
    {
        foreach (Mask mask in masks)
        {
            mask.Terminate();
        }
    }

}
