/*
 * Describes one catalogue entry: a read-only name and pattern, whether it takes options, and
 * whether it is the custom entry. The one-argument constructor builds the custom entry with an
 * empty pattern, and ToString returns Name for display.
 */
namespace gencommon
{
	public class OneGenerator
	{
		public bool HasOptions; //< True if generator need any options (otherwise can be called with ())
		private string sName;
		private string sPattern;
		
		public GeneratorOptions opts;

		public OneGenerator(string name)
		{
			sName=name;
			sPattern="";
			HasOptions=false;
			IsCustom=true;
			opts=new GeneratorOptions();
		}

		public OneGenerator(string name,string pat,bool hasOpt)
		{
			sName=name;
			sPattern=pat;
			HasOptions=hasOpt;
			IsCustom=false;
			opts=new GeneratorOptions();	
		}

		public string Name
		{
			get { return sName; }
		}

		public string Pattern
		{
			get { return sPattern; } 
		}

		public bool IsCustom {get;set;}

		public override string ToString()
		{
			return this.Name;
		}
	}
}
