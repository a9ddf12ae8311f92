/*
 * Stand-in for the generic device library (not the real one): one output of a device, sent when its
 * tag is asked for.
 */
namespace GenericDeviceLibrary
{
    public class GenericOutput
    {
        public string TagName { get; set; }
        public string Output { get; set; }
        public string Description { get; set; }
        public bool Continuous { get; set; }
    }
}
