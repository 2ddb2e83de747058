/// <summary>
/// Book page type that adds nothing to UIBase; all behaviour is inherited.
/// </summary>
public class UIPage_book : UIBase
{

}
