/*
 * Plain holder pairing a configuration parameter and value with a pattern and disk serial.
 */
namespace CyviTo
{
    public class CaptureConfig
    {

        public int Cfgid { get; set; }
        public string Cfgparametro { get; set; }
        public string Cfgvalore { get; set; }

        public string Pattern { get; set; }

        public string Cfghdserial { get; set; }




    }
}
