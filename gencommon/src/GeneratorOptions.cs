/*
 * Holds the settings for a generator as validated strings and flags, and raises PropertyChanged
 * whenever a stored value changes. The From and To values each have one backing field, exposed
 * through four properties prefixed n, l, d and t. Each of those properties checks input in its own
 * way: as a float, as a non-negative short, as a date laid out by Format, or as a time laid out by
 * Format. A setter that rejects input throws ArgumentException and leaves the field unchanged. The
 * d and t setters read the current Format, so Format has to be set before them, and a null value
 * throws because each setter reads value.Length.
 */
using System;
using GenTmpl;
using System.ComponentModel;

namespace gencommon
{
    public class GeneratorOptions : INotifyPropertyChanged
    {
        /// <summary>
        /// Shared by nFrom, lFrom, dFrom and tFrom, so whichever of them was set last decides what
        /// all four return.
        /// </summary>
        private string _from;
        private string _to;
        private string _width;
        private string _format;
        private string _digits;
        private bool _showz;
        private bool _unique;
        private bool _withtime;


        public GeneratorOptions()
        {
            // Starting the strings as empty keeps the Length checks and the _from.Length read in
            // lFrom from meeting null. Empty passes every validator. DateWithTime keeps its
            // default of false.
            nFrom = nTo = Format = Digits = Width = "";
            ShowZeros = IsUnique = false;
        }

        // properties
        public string nFrom
        {
            get { return _from; }
            set
            {
                float val;
                // An empty string is allowed and means no value. float.TryParse uses the current
                // culture, so "1.5" passes while "abc" throws.
                if(value.Length>0 && !float.TryParse(value,out val))
                    throw new ArgumentException("'From' value must be a number");
                if (_from != value)
                {
                    _from = value;
                    // An empty property name tells listeners that all properties changed, so
                    // bindings to any of the four views of _from refresh together.
                    OnPropertyChanged(new PropertyChangedEventArgs(""));
                }
            }
        }
        public string lFrom
        {
            get { return _from; }
            set
            {
                short val = 0;
                if (value.Length > 0)
                {
                    if (!short.TryParse(value, out val) || val < 0)
                        throw new ArgumentException("Length must be a positive integer");
                }
                // A value that parses to zero, such as "0" or "", is ignored while _from is still
                // empty, so setting "0" leaves "" in place.
                if (val == 0 && _from.Length == 0)
                    return;
                if (_from != value)
                {
                    _from = value;
                    OnPropertyChanged(new PropertyChangedEventArgs(""));
                }
            }
        }
        public string dFrom
        {
            get { return _from; }
            set
            {
                CheckByFormat(value, Format, true);
                if (_from != value)
                {
                    _from = value;
                    OnPropertyChanged(new PropertyChangedEventArgs(""));
                }
            }
        }
        public string tFrom
        {
            get { return _from; }
            set
            {
                CheckByFormat(value, Format, false);
                if (_from != value)
                {
                    _from = value;
                    OnPropertyChanged(new PropertyChangedEventArgs(""));
                }
            }
        }
        public string nTo
        {
            get { return _to; }
            set
            {
                float val;
                if (value.Length > 0 && !float.TryParse(value, out val))
                    throw new ArgumentException("'To' value must be a number");
                if (_to != value)
                {
                    _to = value;
                    OnPropertyChanged(new PropertyChangedEventArgs(""));
                }
            }
        }
        public string lTo
        {
            get { return _to; }
            set
            {
                short val;
                if (value.Length > 0 && (!short.TryParse(value, out val) || val < 0))
                    throw new ArgumentException("Length must be a positive integer");
                if (_to != value)
                {
                    _to = value;
                    OnPropertyChanged(new PropertyChangedEventArgs(""));
                }
            }
        }
        public string dTo
        {
            get { return _to; }
            set
            {
                CheckByFormat(value, Format, true);
                if (_to != value)
                {
                    _to = value;
                    OnPropertyChanged(new PropertyChangedEventArgs(""));
                }
            }
        }
        public string tTo
        {
            get { return _to; }
            set
            {
                CheckByFormat(value, Format, false);
                if (_to != value)
                {
                    _to = value;
                    OnPropertyChanged(new PropertyChangedEventArgs(""));
                }
            }
        }
        public string Format
        {
            get { return _format; }
            set
            {
                if (_format != value)
                {
                    _format = value;
                    OnPropertyChanged(new PropertyChangedEventArgs(""));
                }
            }
        }
        public string Width
        {
            get { return _width; }
            set
            {
                if (value.Length > 0)
                {
                    short val;
                    // Both ends are inclusive, so "0" and "9" pass while "10" or "-1" throws.
                    if (!short.TryParse(value, out val) || val < 0 || val > 9)
                        throw new ArgumentException("Width must be a positive integer value between 0 and 9");
                }
                if (_width != value)
                {
                    _width = value;
                    OnPropertyChanged(new PropertyChangedEventArgs(""));
                }
            }
        }
        public string Digits
        {
            get { return _digits; }
            set
            {
                if (value.Length > 0)
                {
                    short val;
                    // short.TryParse fails above 32767, so "40000" throws as well.
                    if (!short.TryParse(value, out val) || val < 0)
                        throw new ArgumentException("Digits must be a positive integer value");
                }
                if (_digits != value)
                {
                    _digits = value;
                    OnPropertyChanged(new PropertyChangedEventArgs(""));
                }
            }
        }
        public bool ShowZeros
        {
            get { return _showz; }
            set
            {
                if (_showz != value)
                {
                    _showz = value;
                    OnPropertyChanged(new PropertyChangedEventArgs(""));
                }
            }
        }
        public bool IsUnique
        {
            get { return _unique; }
            set
            {
                if (_unique != value)
                {
                    _unique = value;
                    OnPropertyChanged(new PropertyChangedEventArgs(""));
                }
            }
        }
        public bool DateWithTime
        {
            get { return _withtime; }
            set
            {
                if (_withtime != value)
                {
                    _withtime = value;
                    OnPropertyChanged(new PropertyChangedEventArgs(""));
                }
            }
        }
        
        
        // events
        public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;

        // event handler
        public void OnPropertyChanged(System.ComponentModel.PropertyChangedEventArgs e)
        {
            // With no subscribers the change is dropped, which makes it safe to call before any
            // binding is attached.
            if (PropertyChanged != null)
            {
                PropertyChanged(this, e);
            }
        }

        // date/time checker
        private void CheckByFormat(string val, string format, bool isDate)
        {
            // Empty input means no value and is never checked against Format.
            if (val.Length == 0)
                return;

            // Each token is located by its first position in format, and the characters at the
            // same position in val are read. For format "DD.MM.YYYY" and val "31.12.2020", DD
            // reads "31", MM reads "12" and YYYY reads "2020". HH and SS are not found, so they
            // are skipped.
            string[] mtypes = new string[]{"DD","MM","YYYY","HH","SS"};
            // Entries line up with mtypes by index. MM allows up to 12 for dates but up to 59 for
            // times, where it is treated as minutes.
            int[] maxVals = new int[] {31,isDate?12:59,3000,23,59};
            int pos;
            for (int i=0;i<mtypes.Length;i++)
            {
                pos = format.IndexOf(mtypes[i]);
                // A token whose span runs past the end of val is skipped, so val "31" with format
                // "DD.MM.YYYY" only has its DD part checked.
                if (pos >= 0 && pos + mtypes[i].Length <= val.Length)
                {
                    string sNum = val.Substring(pos, mtypes[i].Length);
                    short num;
                    // Only an upper limit is applied. A part that does not parse as a short, such
                    // as "3a", throws just as an out-of-range part like "32" for DD does.
                    if (!short.TryParse(sNum, out num) || num > maxVals[i])
                        throw new ArgumentException(string.Format("{0} part '{1}' is out of range", isDate ? "Date" : "Time", mtypes[i]));
                }
            }
        }
    }
}
