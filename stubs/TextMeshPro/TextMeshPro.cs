// Stand-in for TextMesh Pro's 3D text component (TextMeshPro): a TMP_Text on a scene object.
namespace TMPro
{
    public class TextMeshPro : TMP_Text
    {
    }
}
