/*
 * Pairs a display name with a numeric ID, both filled by the constructor.
 */
namespace CyviTo
{
    public class CaptureType
    {
        public string Name { get; set; }
        public int ID { get; set; }
        public CaptureType(string name, int iD)
        {
            Name = name;
            ID = iD;
        }
    }
}
