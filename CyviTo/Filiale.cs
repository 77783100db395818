/*
 * Plain data holder: an integer id and two string properties.
 */
namespace CyviTo
{
  public class Filiale
  {
    public Filiale()
    {

    }
    public int Filid { get; set; }
    public string FilRagioneSociale { get; set; }
    public string SessionID { get; set; }
  }
}
