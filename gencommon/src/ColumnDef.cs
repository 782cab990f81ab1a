namespace gencommon
{
using System;
using System.Xml.Serialization;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Windows;

/// <summary>
/// One column meta data, each file contains many columns
/// </summary>
public class ColumnDef : INotifyPropertyChanged
{
    private Mask mask;
    private int IdxInRow;

    public event PropertyChangedEventHandler PropertyChanged;

    /// <summary>sample of the column, computed based on the mask as they are configured.</summary>
    ObservableCollection<string> sSamples = new ObservableCollection<string>();

    /// <summary>colum definition default</summary>
    public ColumnDef()
    {
        // Type must be set before Size, because the Size setter only stores a value while Type is
        // "String".
        this.Type = "String";
        this.Size = "20";
        this.Pattern = "A{10}";
        this.Name = "";
        this.IsNotCustom = true;
    }

    /// <summary>
    /// Create column defintion based on the parameters
    /// </summary>
    /// <param name="name">Column name</param>
    /// <param name="type">Type</param>
    /// <param name="size">size</param>
    public ColumnDef(string name, string type, string size)
    {
        // Type is normalised to leading capital and lower-case rest, e.g. "sTRING" becomes
        // "String", so the "String" comparisons in Size and Sizable match. If the normalised type
        // is not "String", the Size assignment below is ignored and Size stays unset.
        if (type.Length > 0)
        {
            this.Type = type.Substring(0, 1).ToUpper() + type.Substring(1).ToLower();
        }
        else
        {
            this.Type = "String";
        }

        short i;
        // Only sizes that parse as Int16 and are above zero are kept; "0", "abc" or "40000" fall
        // back to "10".
        if (Int16.TryParse(size, out i) && i > 0)
        {
            this.Size = size;
        }
        else
        {
            this.Size = "10";
        }

        this.Pattern = GeneratorSet.PatternByGenerator(GeneratorSet.GeneratorByColumnName(name, type));
        Name = name;
        this.IsNotCustom = true;
    }

    /// <summary>
    /// Set column mask
    /// </summary>
    /// <param name="mask">column mask</param>
    /// <param name="idx">index in the not filtered row</param>
    public void SetMask(Mask mask, int idx)
    {
        this.mask = mask;
        IdxInRow = idx;
    }

    /// <summary>
    /// Samples for the column with current pattern
    /// </summary>
    [XmlIgnore]
    public ObservableCollection<string> Samples
    {
        get
        {
            string s = "";
            // Every read clears and refills the same collection, so bound views get five freshly
            // drawn values. Without a mask it stays empty.
            sSamples.Clear();

            if (mask != null)
            {
                for (int i = 0; i < 5; i++)
                {
                    sSamples.Add(mask.Value(IdxInRow, sPattern, ref s));
                }
            }
            return sSamples;
        }
    }

    /// <summary>Name of the column</summary>
    string sName;
    /// <summary>name of the column.</summary>
    public string Name
    {
        get { return sName; }
        set
        {
            // Empty names are ignored, so the default constructor leaves Name unset.
            if (value != sName && value.Length > 0)
            {
                sName = value;
                OnPropertyChanged(new PropertyChangedEventArgs("Name"));
            }
        }
    }

    /// <summary>colum type</summary>
    string sType;
    /// <summary>type of the column</summary>
    public string Type
    {
        get { return sType; }
        set
        {
            if (value != sType)
            {
                sType = value;
                // An empty property name tells WPF that all properties changed, so Size, Sizable,
                // Generator and Sample refresh too.
                OnPropertyChanged(new PropertyChangedEventArgs(""));
            }
        }
    }

    /// <summary>column size in bytes. Will be ignored if column type is not String</summary>
    string sSize;
    /// <summary>Size of the column</summary>
    public string Size
    {
        get
        {
            if (sType == "String")
            {
                return sSize;
            }
            else
            {
                return "";
            }
        }

        set
        {
            // Sizes from 0 to 32767 are accepted; anything else throws ArgumentException.
            if (Type == "String" && sSize != value)
            {
                short result;
                if (!Int16.TryParse(value, out result) || result < 0)
                {
                    throw new ArgumentException("Column size must be positive integer");
                }
                sSize = value;
                OnPropertyChanged(new PropertyChangedEventArgs("Size"));
            }
        }
    }

    /// <summary>does the column has custom generator, if not the get Generator will return Custom</summary>
    public bool IsNotCustom { get; set; }

    /// <summary>column has size if its type is String</summary>
    public Visibility Sizable
    {
        get
        {
            if (sType == "String")
            {
                return Visibility.Visible;
            }
            else
            {
                return Visibility.Hidden;
            }
        }
    }

    /// <summary>generation pattern that underlying the generator</summary>
    string sPattern;
    /// <summary>Pattern of the column</summary>
    public string Pattern
    {
        get { return sPattern; }
        set
        {
            if (value != sPattern)
            {
                sPattern = value;
                OnPropertyChanged(new PropertyChangedEventArgs(""));
            }
        }
    }

    /// <summary>generator that corresponds to the column type and pattern.</summary>
    [XmlIgnore]
    public string Generator
    {
        get
        {
            // A custom generator takes precedence over the pattern lookup.
            if (!IsNotCustom)
            {
                return "Custom Generator";
            }
            return GeneratorSet.GeneratorByPattern(sPattern);
        }
        set
        {
            // Choosing the custom generator leaves Pattern unchanged.
            if (value == "Custom Generator")
            {
                IsNotCustom = false;
            }
            else
            {
                Pattern = GeneratorSet.PatternByGenerator(value);
                IsNotCustom = true;
            }
            // Raised even when nothing changed, so every binding refreshes.
            OnPropertyChanged(new PropertyChangedEventArgs(""));
        }
    }

    [XmlIgnore]
    public string Sample
    {
        get
        {
            string s = "";

            if (mask == null)
            {
                return "";
            }
            return mask.Value(IdxInRow, sPattern, ref s);
        }
    }

    /// <summary>send notification to wpf bindings</summary>
    /// <param name="e">what</param>
    public void OnPropertyChanged(PropertyChangedEventArgs e)
    {
        if (PropertyChanged != null)
        {
            PropertyChanged(this, e);
        }
    }
}
}
