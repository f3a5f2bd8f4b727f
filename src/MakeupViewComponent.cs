/*
 * When the view opens, plays the superhero makeup intro voice line if the SuperheroPack is
 * unlocked, and the standard makeup intro line otherwise.
 */
using TelraTia.Extensions;

public class MakeupViewComponent : ViewComponent 
{
    public override void OnViewOpened()
    {
        if(GenericFunctions.IsPackUnlocked("SuperheroPack"))
        {
            VOController.Instance.PlayVO(new VOController.sVOInfo("InGame/RalvovikFF_InGame_MakeupIntro_Superhero",false,true,true));
        }
        else
        {
            VOController.Instance.PlayVO(new VOController.sVOInfo("InGame/RalvovikFF_InGame_MakeupIntro",false,true,true));
        }
    }
}
