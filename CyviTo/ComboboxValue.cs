namespace CyviTo
{
  /// <summary>
  /// An item of a ComboBox: an id that it holds and a name that it shows.
  /// </summary>
  public class ComboboxValue
  {
    public ComboboxValue(int value, string text)
    {
      Value = value;
      Text = text;
    }

    public int Value { get; set; }
    public string Text { get; set; }

    public override string ToString()
    {
      return Text;
    }
  }
}
