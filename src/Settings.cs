using System.ComponentModel;
using System.Configuration;

namespace Tether_Control_Fixed_Speed.Properties
{
	internal sealed partial class Settings
	{
		public Settings()
		{
			this.SettingsSaving += this.SettingsSavingEventHandler;
		}

		private void SettingsSavingEventHandler(object sender, CancelEventArgs e)
		{
			// Under Mono, a user setting still at its default is saved as an empty value, and an
			// empty port name then comes back. Each is given its own value so it is written out.
			foreach (SettingsPropertyValue value in this.PropertyValues)
			{
				if (value.UsingDefaultValue)
				{
					value.PropertyValue = value.PropertyValue;
				}
			}
		}
	}
}
