// Stand-in for NGUI's UIBasicSprite (sprite widget base of the NGUI UI library).

/// <summary>
/// スプライトの UI 部品
/// </summary>
public class UIBasicSprite : UIWidget {
}
