/// <summary>
/// Six styles: Low is explicitly 0 through High at 2, then the bold variants take 3 to 5.
/// </summary>
public enum MEFontStyle
{
	Low = 0,
	Medium,
	High,
    Bold_Low,
    Bold_Medium,
    Bold_High

}
