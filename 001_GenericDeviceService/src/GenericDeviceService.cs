/*
 * Loads device output definitions from a file and forwards tag-based output requests to them,
 * returning false when nothing is loaded or a load throws. The collection is static, so every
 * service instance shares the last successful load.
 */
using System.ServiceModel;
using GenericDeviceLibrary;



namespace GenericDeviceService
{
    public class GenericDeviceService : IGenericDeviceService
    {
        static GenericDeviceCollection collection;

        public bool LoadDeviceOutputDefinitions(string fileName)
        {
            bool success = false;

            GenericDeviceCollection loaded = new GenericDeviceCollection();

            try
            {
                loaded.Load(fileName);
                // Assigned only after Load returns, so a failed load keeps the earlier collection
                // in place.
                collection = loaded;
                success = true;
            }
            catch
            {
                success = false;
            }

            return success;
        }

        public bool SendDeviceOutput(string tagName)
        {
            bool success = false;

            if (collection != null)
            {
                if (collection.DeviceCount > 0)
                {
                    success = collection.OutputToDevice(tagName);
                }
            }

            return success;
        }
    }
}
