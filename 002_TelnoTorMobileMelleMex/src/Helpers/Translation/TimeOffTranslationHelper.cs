/*
 * Converts time-off type names between the fixed English values used in data and the localized
 * Texts strings shown to users. Under the default language, which is every language but French,
 * both directions return the input unchanged. Otherwise the fifteen known types are mapped and
 * anything else passes through. TranslateListOfTimeOffs applies the forward mapping to each entry
 * of a list.
 */
using System.Collections.Generic;
using TelnoTor.Mobile.MelleMex.Resources;

namespace TelnoTor.Mobile.MelleMex.Helpers.Translation
{
    public class TimeOffTranslationHelper
    {
        public static string TranslateTimeOffType(string timeOffType)
        {
            // Any non-French culture counts as default, so for example a Spanish culture also gets
            // the English names back.
            if(LanguageHelper.AppUseDefaultLanguage())
            return timeOffType;
            // Matching is exact and case-sensitive: "lunch" matches no case and falls to the
            // default.
            switch(timeOffType)
            {
                case "Inventory":
                    return Texts.TimeOffTypeInventory;
                case "Lunch":
                    return Texts.TimeOffTypeLunch;
                case "Meeting":
                    return Texts.TimeOffTypeMeeting;
                case "Miscellaneous":
                    return Texts.TimeOffTypeMiscellaneous;
                case "Parts Pickup":
                    return Texts.TimeOffTypePartsPickup;
                case "Training":
                    return Texts.TimeOffTypeTraining;
                case "Vehicle Service":
                    return Texts.TimeOffTypeVehicleService;
                case "U-Waste":
                    return Texts.TimeOffTypeUWaste;
                case "On Call Drive Time":
                    return Texts.TimeOffTypeOnCallDriveTime;
                case "Other":
                    return Texts.TimeOffTypeOther;
                case "On Call Phone Time":
                    return Texts.TimeOffTypeOnCallPhoneTime;                   
                case "Business Call":
                    return Texts.TimeOffTypeBusinessCall;
                case "Certified Trainer Bonus":
                    return Texts.TimeOffTypeCertifiedTrainerBonus;
                case "Drive In Business Call":
                    return Texts.TimeOffTypeDriveInBusinessCall;
                case "Drive Home Business Call":
                    return Texts.TimeOffTypeDriveHomeBusinessCall;
                // Unknown types, including ones added on the server side, are shown in their
                // English form rather than dropped.
                default:
                    return timeOffType;
            }
        }

        public static string TranslateBackTimeOffType(string timeOffType)
        {
            // Mirrors the forward check, so under the default language a round trip returns the
            // same text.
            if (LanguageHelper.AppUseDefaultLanguage())
                return timeOffType;
            // Checks run in the same order as the forward cases, and the first equal localized
            // text wins. If two types shared a translation, the earlier one would come back. Text
            // that matches none, such as a value already in English, is returned as given.
            if (timeOffType == Texts.TimeOffTypeInventory)
                return "Inventory";
            if (timeOffType == Texts.TimeOffTypeLunch)
                return "Lunch";            
            if (timeOffType == Texts.TimeOffTypeMeeting)
                return "Meeting";         
            if (timeOffType == Texts.TimeOffTypeMiscellaneous)
                return "Miscellaneous";       
            if (timeOffType == Texts.TimeOffTypePartsPickup)
                return "Parts Pickup";         
            if (timeOffType == Texts.TimeOffTypeTraining)
                return "Training";          
            if (timeOffType == Texts.TimeOffTypeVehicleService)
                return "Vehicle Service";        
            if (timeOffType == Texts.TimeOffTypeUWaste)
                return "U-Waste";           
            if (timeOffType == Texts.TimeOffTypeOnCallDriveTime)
                return "On Call Drive Time";        
            if (timeOffType == Texts.TimeOffTypeOther)
                return "Other";  
            if (timeOffType == Texts.TimeOffTypeOnCallPhoneTime)
                return "On Call Phone Time";       
            if (timeOffType == Texts.TimeOffTypeBusinessCall)
                return "Business Call";       
            if (timeOffType == Texts.TimeOffTypeCertifiedTrainerBonus)
                return "Certified Trainer Bonus";      
            if (timeOffType == Texts.TimeOffTypeDriveInBusinessCall)
                return "Drive In Business Call";        
            if (timeOffType == Texts.TimeOffTypeDriveHomeBusinessCall)
                return "Drive Home Business Call";
               
            return timeOffType;

        }

        /// <summary>
        /// Returns a new list with the same length and order and leaves the input untouched; a null
        /// list throws when the loop enumerates it, and an empty list gives an empty result.
        /// </summary>
        public static List<string> TranslateListOfTimeOffs(List<string>timeOffs)
        {
            List<string>translatedTimeOffs = new List<string>();
            foreach (var timeOff in timeOffs)
            {
                translatedTimeOffs.Add(TranslateTimeOffType(timeOff));
            }
            return translatedTimeOffs;
        }
    }
}
