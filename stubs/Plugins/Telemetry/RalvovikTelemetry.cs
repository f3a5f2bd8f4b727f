// Stand-in for the game's analytics service: each event is written to the console.
using System.Runtime.CompilerServices;
using UnityEngine;

public static class RalvovikTelemetry
{
    private static void Send(string value = null, string value2 = null, [CallerMemberName] string eventName = "")
    {
        Debug.Log("[Telemetry] " + eventName + (value == null ? "" : " " + value) + (value2 == null ? "" : " " + value2));
    }

    public static void Album_PictureTap(string value) { Send(value); }
    public static void Album_Picture_Deleted() { Send(); }
    public static void Album_Picture_Device_Saved(string value, string value2) { Send(value, value2); }
    public static void Album_Picture_Device_Tap() { Send(); }
    public static void Album_Picture_Facebook_Share(string value) { Send(value); }
    public static void Album_Picture_Facebook_Tap() { Send(); }
    public static void CrossPromotionannouncement_Code_Result(string value) { Send(value); }
    public static void CrossPromotionannouncement_Code_Served(string value) { Send(value); }
    public static void CrossPromotionannouncement_Served(string value) { Send(value); }
    public static void CrossPromotionannouncement_Tapped(string value) { Send(value); }
    public static void InGameGift_Received(string value) { Send(value); }
    public static void InGameHome_Button() { Send(); }
    public static void InGameResult02_EyeColour(string value) { Send(value); }
    public static void InGameResult03_EyeDesign(string value) { Send(value); }
    public static void InGameResult04_HairStyle(string value) { Send(value); }
    public static void InGameResult05_StreakColour(string value) { Send(value); }
    public static void InGameResult06_Tiara(string value) { Send(value); }
    public static void InGameResult07_TiaraBeads(string value) { Send(value); }
    public static void InGameResult08_Necklace(string value) { Send(value); }
    public static void InGameResult09_DressChoice(string value) { Send(value); }
    public static void InGameResult10_DressColour(string value) { Send(value); }
    public static void InGameResult11_WingChoice(string value) { Send(value); }
    public static void InGameResult12_WingColour(string value) { Send(value); }
    public static void InGameResult13_LegChoice(string value) { Send(value); }
    public static void InGameResult14_TailChoice(string value) { Send(value); }
    public static void InGameResult15_ShoeChoice(string value) { Send(value); }
    public static void InGameResult16_TailColour(string value) { Send(value); }
    public static void InGameResult17_ShoeColour(string value) { Send(value); }
    public static void InGameResult18_BackgroundChoice(string value) { Send(value); }
    public static void InGameResult20_CapeChoice(string value) { Send(value); }
    public static void InGameResult21_CapeColour(string value) { Send(value); }
    public static void InGameSound_Toggle(string value) { Send(value); }
    public static void InGameStep02_Eye_Complete() { Send(); }
    public static void InGameStep03_HairStyle_Complete() { Send(); }
    public static void InGameStep04_StreakColour_Complete() { Send(); }
    public static void InGameStep05_Tiara_Complete() { Send(); }
    public static void InGameStep06_Necklace_Complete() { Send(); }
    public static void InGameStep07_DressChoice_Complete() { Send(); }
    public static void InGameStep08_WingChoice_Complete() { Send(); }
    public static void InGameStep09_WingColour_Complete() { Send(); }
    public static void InGameStep10_LegChoice_Complete() { Send(); }
    public static void InGameStep11_LegColour_Complete() { Send(); }
    public static void InGameStep12_BackgroundChoice_Complete() { Send(); }
    public static void InGameStep13_Ralvovik_Complete() { Send(); }
    public static void InGameStep14_CapeChoice_Complete() { Send(); }
    public static void InGameStep15_CapeColour_Complete() { Send(); }
    public static void InGameTime02_Eye_End() { Send(); }
    public static void InGameTime02_Eye_Start() { Send(); }
    public static void InGameTime03_HairStyle_End() { Send(); }
    public static void InGameTime03_HairStyle_Start() { Send(); }
    public static void InGameTime04_StreakColour_End() { Send(); }
    public static void InGameTime04_StreakColour_Start() { Send(); }
    public static void InGameTime05_Tiara_End() { Send(); }
    public static void InGameTime05_Tiara_Start() { Send(); }
    public static void InGameTime06_Necklace_End() { Send(); }
    public static void InGameTime06_Necklace_Start() { Send(); }
    public static void InGameTime07_DressChoice_End() { Send(); }
    public static void InGameTime07_DressChoice_Start() { Send(); }
    public static void InGameTime08_WingChoice_End() { Send(); }
    public static void InGameTime08_WingChoice_Start() { Send(); }
    public static void InGameTime09_WingColour_End() { Send(); }
    public static void InGameTime09_WingColour_Start() { Send(); }
    public static void InGameTime10_LegChoice_End() { Send(); }
    public static void InGameTime10_LegChoice_Start() { Send(); }
    public static void InGameTime11_LegColour_End() { Send(); }
    public static void InGameTime11_LegColour_Start() { Send(); }
    public static void InGameTime12_BackgroundChoice_End() { Send(); }
    public static void InGameTime12_BackgroundChoice_Start() { Send(); }
    public static void InGameTime13_Ralvovik_End() { Send(); }
    public static void InGameTime13_Ralvovik_Start() { Send(); }
    public static void InGameTime15_CapeColour_End() { Send(); }
    public static void InGameTime15_CapeColour_Start() { Send(); }
    public static void InGameUnicorn01_HairChoice(string value) { Send(value); }
    public static void InGameUnicorn03_HornColour(string value) { Send(value); }
    public static void InGameUnicorn04_Tiara(string value) { Send(value); }
    public static void InGameUnicorn05_BodyColour(string value) { Send(value); }
    public static void InGameUnicorn08_WingChoice(string value) { Send(value); }
    public static void InGameUnicorn09_WingColour(string value) { Send(value); }
    public static void InGameUnicorn10_HoofColour(string value) { Send(value); }
    public static void InGameUnicorn11_Background(string value) { Send(value); }
    public static void ParentsCornersettings_Music(string value) { Send(value); }
    public static void ParentsCornersettings_Soundeffects(string value) { Send(value); }
    public static void ParentsCornersettings_Tapped() { Send(); }
    public static void ParentsCornersettings_Voiceovers(string value) { Send(value); }
    public static void RateThisApprateapppopup_Cancel() { Send(); }
    public static void RateThisApprateapppopup_Email_Numbercodeserved() { Send(); }
    public static void RateThisApprateapppopup_Email_Sent() { Send(); }
    public static void RateThisApprateapppopup_Email_Tap() { Send(); }
    public static void RateThisApprateapppopup_Rate() { Send(); }
    public static void RateThisApprateapppopup_Served() { Send(); }
}
