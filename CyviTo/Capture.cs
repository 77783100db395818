/*
 * Holds one capture entry: an ID, a capture name, a directory, a pattern and a disk serial.
 */
namespace CyviTo
{
    public class Capture
    {
        public int ID { get; set; }
        public string Cattura { get; set; }

        public string Directory { get; set; }

        public string Pattern { get; set; }

        public string HdSerial { get; internal set; }
    }
}
