using System;
using System.Text;
using System.ComponentModel;
using System.Globalization;

namespace DrareNo.SETLINE2.Devices
{
	/// <summary>
	/// Turns the enum values shown in property grids into translated text. Each enum type has its
	/// own key prefix or suffix.
	/// </summary>
	public class ZENRETIX_EnumConverter : TypeConverter
	{
		#region TypeConverter extend

		public override bool CanConvertTo(ITypeDescriptorContext context, System.Type destinationType)
		{
			return destinationType == typeof(string);
		}

		public override object ConvertTo(ITypeDescriptorContext context, CultureInfo culture, object value, System.Type destinationType)
		{
			if (destinationType == typeof(string))
			{
				if (value is ZENRETIX_AlarmRelay.Triggers)
				{
					var trigger = (ZENRETIX_AlarmRelay.Triggers) value;
					// For example, a Triggers value named X looks up the key "ZENRETIX_TRIGGER_X".
					// Renaming an enum member therefore changes its translation key.
					string key = "ZENRETIX_TRIGGER_" + trigger.ToString();
					return TRANSLATIONS.Trad.GetString(key);
				}
				if (value is ZENRETIX_AlarmRelay.HysteresisTypes)
				{
					var hysteresis = (ZENRETIX_AlarmRelay.HysteresisTypes)value;
					string key = "ZENRETIX_HYSTERESIS_" + hysteresis.ToString();
					return TRANSLATIONS.Trad.GetString(key);
				}
				if (value is ZENRETIX_Hmi.Colors)
				{
					var color = (ZENRETIX_Hmi.Colors)value;
					string key = "ZENRETIX_HMI_COLOR_" + color.ToString();
					return TRANSLATIONS.Trad.GetString(key);
				}
				if (value is ZENRETIX_Input.Types)
				{
					var type = (ZENRETIX_Input.Types)value;
					// Here the name sits between a prefix and a suffix. A Types value named X
					// looks up "ZENRETIX_X_INPUT".
					string key = "ZENRETIX_" + type.ToString() + "_INPUT";
					return TRANSLATIONS.Trad.GetString(key);
				}
				if (value is ZENRETIX_Input.Functions)
				{
					var function = (ZENRETIX_Input.Functions)value;
					string key = "ZENRETIX_" + function.ToString() + "_FUNCTION";
					return TRANSLATIONS.Trad.GetString(key);
				}
			}
			// Other types and destinations fall back to the default TypeConverter behaviour.
			return base.ConvertTo(context, culture, value, destinationType);
		}

		#endregion
	}
}
