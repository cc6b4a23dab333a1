using System.Configuration;

using AcInsertBlockBatch.Properties;

namespace AcInsertBlockBatch.ToolMain
{
    /// <summary>
    /// The standard configuration: every setting back at its standard value, saved as the user's
    /// configuration when _save is true.
    /// </summary>
    internal class ConfigTemplate
    {
        internal ConfigTemplate(bool _save)
        {
            Settings _settings = Settings.Default;
            foreach (SettingsProperty _property in _settings.Properties)
                _settings[_property.Name] = _property.DefaultValue;

            if (_save)
                _settings.Save();
        }
    }
}
