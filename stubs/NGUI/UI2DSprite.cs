// Stand-in for NGUI's UI2DSprite (Unity-sprite widget of the NGUI UI library).

/// <summary>
/// Unity のスプライトを描く UI 部品
/// </summary>
public class UI2DSprite : UIBasicSprite {
}
