namespace UpsControl.Devices
{
    /// <summary>
    /// Common base of the battery and capacitor UPS models.
    /// </summary>
    internal abstract class UpsDevice
    {
    }
}
