// Stand-in for the UniWebView plug-in's small types: UniWebViewEdgeInsets, UniWebViewMessage and
// UniWebViewOrientation, with the members WebView.cs uses.
public class UniWebViewEdgeInsets
{
    public int top;
    public int left;
    public int bottom;
    public int right;

    public UniWebViewEdgeInsets(int aTop, int aLeft, int aBottom, int aRight)
    {
        top = aTop;
        left = aLeft;
        bottom = aBottom;
        right = aRight;
    }
}

public struct UniWebViewMessage
{
    public string rawMessage;
}

public enum UniWebViewOrientation
{
    Portrait,
    LandScape
}
