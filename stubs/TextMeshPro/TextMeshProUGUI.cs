// Stand-in for TextMesh Pro's UI text component (TextMeshProUGUI): a TMP_Text on a UI object.
namespace TMPro
{
    public class TextMeshProUGUI : TMP_Text
    {
    }
}
