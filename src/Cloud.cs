/// <summary>
/// What ServiceManager.SetCloudSave does with the cloud save.
/// </summary>
public enum Cloud
{
    Load = 0, // look at the cloud save and offer it when it differs from this device's
    Save = 1, // upload the save just written
    Reload = 2, // replace this device's save with the cloud save
}
