/*
 * Stand-in for the generic device library (not the real one): the kinds of device it drives.
 */
namespace GenericDeviceLibrary
{
    public enum GenericDeviceType
    {
        RS232,
        Sound,
        TCP
    }
}
