/*
 * Supplies the answer labels and the ordered question list for a lift inspection form. The radio
 * options are pass, fail and N/A, taken from the localized Texts. The question list is built fresh
 * on every call from an optional LiftInspectionDto. Each answerable question carries a Code equal
 * to the name of the dto property whose value it shows, so a saved inspection reloads into the
 * same rows. A null dto gives the same list with every Value and OtherComment left null, which
 * suits a blank new form.
 */
using System.Collections.Generic;
using TelnoTor.Mobile.MelleMex.Models.UI;
using TelnoTor.Mobile.BusinessObjects;
using TelnoTor.Mobile.MelleMex.Resources;

namespace TelnoTor.Mobile.MelleMex.Helpers
{
    /// <summary>
    /// Holds no state: both members build new lists on each access.
    /// </summary>
    public static class PickerItemsConstants
    {

        /// <summary>
        /// Expression-bodied, so every read builds a new three-item list in the current Texts
        /// culture; a caller that changes the returned list does not affect later reads.
        /// </summary>
        public static List<string> LiftInspectionRadioGroupItems =>
            new List<string>(){Texts.ButtonPassUpperCase, Texts.ButtonFailUpperCase,Texts.ButtonNAupperCase };

        /// <summary>
        /// Returns 38 entries in display order. Four section headings, numbered 1 to 4, carry only
        /// Question text, with no Code and no Value. Each section ends with an Other entry, coded
        /// Other1 to Other4, which has no question text and carries a free comment plus a value
        /// from the matching OtherNComment and OtherN properties. The sections hold 10, 9, 9 and 6
        /// answerable entries. The question texts are fixed English strings and are not localized,
        /// unlike the radio labels.
        /// </summary>
        public static List<LiftInspectionQuestion> GetQuestions(LiftInspectionDto dto) =>
            new List<LiftInspectionQuestion> {
                new LiftInspectionQuestion{Question = "1. Safety Precautions"},
                new LiftInspectionQuestion{ Code = "Windy", Question = "Windy Conditions (<20 to 25MPH Less than manufacturer's guidelines.)",Value=dto?.Windy},
                new LiftInspectionQuestion{Code = "Harness",Question = "Full Body Harness with Lanyard" ,Value=dto?.Harness},
                new LiftInspectionQuestion { Code = "Barriers", Question = "Pedestrian / Traffic (Barriers, Tape, Signs)",Value=dto?.Barriers },
                new LiftInspectionQuestion{ Code = "WheelChock",Question = "Wheel-chock and/or Brakes",Value=dto?.WheelChock},
                new LiftInspectionQuestion {Code = "WorkingLevel", Question = "Working Surface -Level",Value = dto?.WorkingLevel},
                new LiftInspectionQuestion{ Code = "Powerlines", Question = "Powerlines or Electrical Source" ,Value= dto?.Powerlines},
                new LiftInspectionQuestion{ Code = "LoadLimits", Question = "Load Limits",Value=dto?.LoadLimits},
                new LiftInspectionQuestion{ Code = "Outriggers",Question = "Outriggers",Value=dto?.Outriggers},
                new LiftInspectionQuestion{ Code = "Manual",Question = "Lift Operating Manual Available" ,Value=dto?.Manual},
                new LiftInspectionQuestion{ Code = "Other1",OtherComment = dto?.Other1Comment,Value=dto?.Other1},
                new LiftInspectionQuestion{ Question ="2. Check Operations" },
                new LiftInspectionQuestion{ Code = "Horn",Question = "Horn",Value = dto?.Horn},
                new LiftInspectionQuestion{ Code = "Gauge",Question = "Gauge",Value=dto?.Gauge},
                new LiftInspectionQuestion { Code = "Brakes",Question = "Brakes",Value=dto?.Brakes },
                new LiftInspectionQuestion { Code = "Lights",Question = "Lights",Value = dto?.Lights},
                new LiftInspectionQuestion { Code = "Steering",Question = "Steering",Value=dto?.Steering },
                new LiftInspectionQuestion{ Code = "Attachments",Question = "Attachments/Accessories" ,Value= dto?.Attachments},
                new LiftInspectionQuestion{ Code= "BackupAlarm" ,Question = "Backup Alarm/Warning Buzzer",Value= dto?.BackupAlarm},
                new LiftInspectionQuestion{ Code = "WarningLights",Question = "Warning Lights",Value = dto?.WarningLights},
                new LiftInspectionQuestion{ Code = "Other2",OtherComment = dto?.Other2Comment,Value =dto?.Other2},
                new LiftInspectionQuestion{Question = "3. Vehicle Inspection"},
                new LiftInspectionQuestion{ Code = "OilLevel",Question = "Oil Level",Value = dto?.OilLevel},
                new LiftInspectionQuestion{ Code = "HydraulicLevel",Question = "Hydraulic Oil Level",Value = dto?.HydraulicLevel },
                new LiftInspectionQuestion{ Code = "Leaks",Question = "Check Lift for Leaks",Value = dto?.Leaks },
                new LiftInspectionQuestion{ Code = "CoolantLevel",Question = "Coolant Level",Value = dto?.CoolantLevel},
                new LiftInspectionQuestion { Code = "TirePressure",Question = "Tire Pressure",Value = dto?.TirePressure },
                new LiftInspectionQuestion { Code = "TireCondition",Question = "Tire Condition",Value = dto?.TireCondition},
                new LiftInspectionQuestion { Code = "Battery",Question = "Battery and Charger",Value = dto?.Battery},
                new LiftInspectionQuestion { Code = "GroundControl",Question = "Ground Control Switches" ,Value = dto?.GroundControl},
                new LiftInspectionQuestion { Code = "Other3",OtherComment = dto?.Other3Comment,Value = dto?.Other3 },
                new LiftInspectionQuestion{ Question = "4. Platform Lift Inspection" },
                new LiftInspectionQuestion{ Code = "LiftControls",Question = "Lift and Travel Controls Switches" ,Value = dto?.LiftControls},
                new LiftInspectionQuestion { Code = "Placards", Question = "Placards, Decals, Control Labels" ,Value=dto?.Placards },
                new LiftInspectionQuestion { Code = "Handrails",Question = "Handrails, Guardrails, Safety Chains",Value = dto?.Handrails },
                new LiftInspectionQuestion{ Code = "PlatformDeck",Question = "Platform Deck and Toe-board " ,Value = dto?.PlatformDeck},
                new LiftInspectionQuestion { Code = "AttachmentPoint", Question = "Attachment Point for 100% Tie-off (Required by Northwind for all Aerial Lift Operations)",Value = dto?.AttachmentPoint },
                new LiftInspectionQuestion { Code = "Other4",OtherComment = dto?.Other4Comment,Value=dto?.Other4}
            };

    }
}
