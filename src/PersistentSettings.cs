using OpenHardwareMonitor.Hardware;

/// <summary>
/// Settings are discarded; every lookup returns the caller's default.
/// </summary>
class PersistentSettings : ISettings
{
    public PersistentSettings()
    {
    }

    public void Remove(string name) { }
    public bool Contains(string name) { return false; }
    public void SetValue(string name, string value) { }
    public string GetValue(string name, string value) { return value; }
}
