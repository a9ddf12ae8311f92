/*
 * WCF service contract with two operations: load output definitions from a file, then send output
 * for a tag.
 */
using System.ServiceModel;

namespace GenericDeviceService
{
    [ServiceContract(Namespace = "http://SOLLETIX.Services.GenericDeviceServices")]
    public interface IGenericDeviceService
    {
        [OperationContract]
        bool LoadDeviceOutputDefinitions(string fileName);

        [OperationContract]
        bool SendDeviceOutput(string tagName);
    }
}
