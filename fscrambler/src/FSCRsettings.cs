/*
 * Settings type for the scrambler, adding only a constructor to C3Settings.
 */
namespace fscrambler
{
	using common3;
	
	public class FSCRsettings : C3Settings
	{
		/// <summary>
		/// Constructor
		/// </summary>
		public FSCRsettings() {}
	}
}
