namespace common3
{
	/// <summary>
	/// The licence that a program runs under. The programs run under an evaluation licence, which
	/// keeps their demo limits: 50 rows, the notice after the first run and the order links.
	/// </summary>
	public class LicData
	{
		public enum SPRODUCT
		{
			C3AP_GENERAL
		}
		public enum LICTYPE
		{
			EVAL
		}
		public enum SERVLEVEL
		{
			STANDARD
		}

		public SPRODUCT product;
		public LICTYPE type;
		public SERVLEVEL level;

		public LicData(SPRODUCT product, LICTYPE type, SERVLEVEL level)
		{
			this.product = product;
			this.type = type;
			this.level = level;
		}

		public override string ToString()
		{
			return type == LICTYPE.EVAL ? "Evaluation version" : type.ToString();
		}
	}
}
