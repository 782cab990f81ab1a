/*
 * Persists per-user layout values for the main window through the base class's settings indexer,
 * each property reading and writing its own key as a double. The defaults are the starting widths
 * of the four list columns and of the splitter column.
 */
using System.Configuration;

namespace fgenerator
{
	public class FFGSettings: common3.C3Settings
	{
		public FFGSettings()
			: base()
		{
		}
		/// <summary>
		/// -1 marks that no width was saved; the main window applies this value only when it is at
		/// least 0.
		/// </summary>
		[UserScopedSettingAttribute()]
		[DefaultSettingValueAttribute("-1")]
		public double wListColumn
		{
			get
			{
				return ((double)(this["wListColumn"]));
			}
			set
			{
				this["wListColumn"] = value;
			}
		}
		[UserScopedSettingAttribute()]
		[DefaultSettingValueAttribute("50")]
		public double NameColWidth
		{
			get
			{
				return ((double)(this["NameColWidth"]));
			}
			set
			{
				this["NameColWidth"] = value;
			}
		}
		[UserScopedSettingAttribute()]
		[DefaultSettingValueAttribute("65")]
		public double TypeColWidth
		{
			get
			{
				return ((double)(this["TypeColWidth"]));
			}
			set
			{
				this["TypeColWidth"] = value;
			}
		}
		[UserScopedSettingAttribute()]
		[DefaultSettingValueAttribute("95")]
		public double GeneratorColWidth
		{
			get
			{
				return ((double)(this["GeneratorColWidth"]));
			}
			set
			{
				this["GeneratorColWidth"] = value;
			}
		}
		[UserScopedSettingAttribute()]
		[DefaultSettingValueAttribute("60")]
		public double SampleColWidth
		{
			get
			{
				return ((double)(this["SampleColWidth"]));
			}
			set
			{
				this["SampleColWidth"] = value;
			}
		}
	}
}
