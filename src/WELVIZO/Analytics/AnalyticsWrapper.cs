/*
 * Turns game events into analytics records. Initilize loads the settings asset and marks the
 * wrapper ready only once CanSend is true. Every send method returns false until then, and
 * whenever CanSend is false. Otherwise, for the text output kind, it builds the fields and returns
 * the result of AnalyticsTextOutput.AddToTextLog. The typed helpers fix the AnalysisType and title
 * and format numbers in the invariant culture, while SendUpdate passes a raw value and a DataType
 * for the writer to unpack. An Output value with no case returns false.
 */
using System.Globalization;
using UnityEngine;

using WELVIZO.Analytics.Internal;

namespace WELVIZO.Analytics
{
    public static class AnalyticsWrapper
    {
        /// <summary>
        /// Null until Initilize runs. The send methods read it only after hasBeenInitilized is
        /// true, and that flag is set only after a load that found consent.
        /// </summary>
        public static AnalyticsSettings settings;

        /// <summary>
        /// Once true it stays true, because Initilize only ever sets it. A later change of consent
        /// is seen through the CanSend checks, not through this flag.
        /// </summary>
        public static bool hasBeenInitilized = false;

        public static void Initilize()
        {
            // While consent is missing, the asset is loaded again on every call, so a call made
            // after CanSend turns true completes the setup.
            if (hasBeenInitilized == false)
            {
                settings = Resources.Load<AnalyticsSettings>(AnalyticsSettings.DATA_LOCATION);
                if (settings.CanSend == true)
                {
                    ConsoleLog.Print("Analytics Initlized");
                    hasBeenInitilized = true;
                }
            }
        }

        #region progression
        /// <summary>
        /// Example: SendProgressionUpdate(ProgressionType.Start, "World1") writes progression,
        /// Progression, Start, World1. The type is written by name through ToString.
        /// </summary>
        public static bool SendProgressionUpdate(ProgressionType progressionType, string progressionLevel1)
        {
            if (hasBeenInitilized == false) { return false; }
            if (settings.CanSend == false) { return false; }

            switch (settings.Output)
            {
                case OutputType.text:
                    return AnalyticsTextOutput.AddToTextLog(AnalysisType.progression, DataType.stringData, true, new string[] { progressionType.ToString(), progressionLevel1 }, "Progression");
            }
            return false;
        }
        /// <summary>
        /// The score goes last, after the level name, so a score of 250 gives Complete, World1,
        /// 250.
        /// </summary>
        public static bool SendProgressionUpdate(ProgressionType progressionType, string progressionLevel1, int score)
        {
            if (hasBeenInitilized == false) { return false; }
            if (settings.CanSend == false) { return false; }

            switch (settings.Output)
            {
                case OutputType.text:
                    return AnalyticsTextOutput.AddToTextLog(AnalysisType.progression, DataType.stringData, true, new string[] { progressionType.ToString(), progressionLevel1, score.ToString() }, "Progression");
            }
            return false;
        }

        /// <summary>
        /// The two level names are written in argument order, for example Fail, World1, Level3.
        /// </summary>
        public static bool SendProgressionUpdate(ProgressionType progressionType, string progressionLevel1, string progressionLevel2)
        {
            if (hasBeenInitilized == false) { return false; }
            if (settings.CanSend == false) { return false; }

            switch (settings.Output)
            {
                case OutputType.text:
                    return AnalyticsTextOutput.AddToTextLog(AnalysisType.progression, DataType.stringData, true, new string[] { progressionType.ToString(), progressionLevel1, progressionLevel2 }, "Progression");
            }
            return false;
        }

        /// <summary>
        /// The level names come first and the score last, for example Complete, World1, Level3,
        /// 1200.
        /// </summary>
        public static bool SendProgressionUpdate(ProgressionType progressionType, string progressionLevel1, string progressionLevel2, int score)
        {
            if (hasBeenInitilized == false) { return false; }
            if (settings.CanSend == false) { return false; }

            switch (settings.Output)
            {
                case OutputType.text:
                    return AnalyticsTextOutput.AddToTextLog(AnalysisType.progression, DataType.stringData, true, new string[] { progressionType.ToString(), progressionLevel1, progressionLevel2, score.ToString() }, "Progression");
            }
            return false;
        }

        /// <summary>
        /// Three level names follow the type, with no score field.
        /// </summary>
        public static bool SendProgressionUpdate(ProgressionType progressionType, string progressionLevel1, string progressionLevel2, string progressionLevel3)
        {
            if (hasBeenInitilized == false) { return false; }
            if (settings.CanSend == false) { return false; }

            switch (settings.Output)
            {
                case OutputType.text:
                    return AnalyticsTextOutput.AddToTextLog(AnalysisType.progression, DataType.stringData, true, new string[] { progressionType.ToString(), progressionLevel1, progressionLevel2, progressionLevel3 }, "Progression");
            }
            return false;
        }

        /// <summary>
        /// The longest progression form: the type, three level names and the score, in that order.
        /// </summary>
        public static bool SendProgressionUpdate(ProgressionType progressionType, string progressionLevel1, string progressionLevel2, string progressionLevel3, int score)
        {
            if (hasBeenInitilized == false) { return false; }
            if (settings.CanSend == false) { return false; }

            switch (settings.Output)
            {
                case OutputType.text:
                    return AnalyticsTextOutput.AddToTextLog(AnalysisType.progression, DataType.stringData, true, new string[] { progressionType.ToString(), progressionLevel1, progressionLevel2, progressionLevel3, score.ToString() }, "Progression");
            }
            return false;
        }
        #endregion

        #region Resource
        /// <summary>
        /// changeAmount is written in the invariant culture, so 2.5 is "2.5" on every machine and
        /// no comma is mistaken for the ", " field separator.
        /// </summary>
        public static bool SendResourceUpdate(string inGameCurrencyType, float changeAmount, string itemType, string itemId)
        {
            if (hasBeenInitilized == false) { return false; }
            if (settings.CanSend == false) { return false; }

            switch (settings.Output)
            {
                case OutputType.text:
                    // Example: SendResourceUpdate("gold", -2.5f, "weapon", "sword") writes
                    // resource, ResourceUpdate, gold, -2.5, weapon, sword.
                    return AnalyticsTextOutput.AddToTextLog(AnalysisType.resource, DataType.stringData, true, new string[] { inGameCurrencyType, changeAmount.ToString(CultureInfo.InvariantCulture), itemType, itemId }, "ResourceUpdate");
            }
            return false;
        }

        /// <summary>
        /// The parameter order differs from SendIAPUpdate, so receipt and signature are passed
        /// after locationOfPurchase to land in their own fields.
        /// </summary>
        public static bool SendIAPAndriod(string currency, int cost, string itemType, string itemId, string receipt, string signature, string locationOfPurchase = "BaseStore")
        {
            SendIAPUpdate(currency, cost, itemType, itemId, locationOfPurchase, receipt, signature);

            return true;
        }

        /// <summary>
        /// Receipt and signature are passed as empty strings, so the record keeps all seven fields
        /// and its last two are empty.
        /// </summary>
        public static bool SendIAPIOS(string currency, int cost, string itemType, string itemId, string locationOfPurchase = "BaseStore")
        {
            SendIAPUpdate(currency, cost, itemType, itemId, locationOfPurchase, "", "");

            return true;
        }


        /// <summary>
        /// Fields are written as currency, cost, itemType, itemId, locationOfPurchase, receipt, signature.
        /// </summary>
        public static bool SendIAPUpdate(string currency, int cost, string itemType, string itemId, string locationOfPurchase = "BaseStore", string receipt = "", string signature = "")
        {
            if (hasBeenInitilized == false) { return false; }
            if (settings.CanSend == false) { return false; }

            switch (settings.Output)
            {
                case OutputType.text:
                    // Example: SendIAPUpdate("USD", 199, "gems", "pack1") writes IAP, IAP, USD,
                    // 199, gems, pack1, BaseStore, followed by two empty fields.
                    return AnalyticsTextOutput.AddToTextLog(AnalysisType.IAP, DataType.stringData, true, new string[] { currency, cost.ToString(), itemType, itemId, locationOfPurchase, receipt, signature }, "IAP");
            }
            return false;
        }
        #endregion

        #region Logging
        /// <summary>
        /// The three helpers differ only in the log level they pass to LogMessage.
        /// </summary>
        public static bool SendError(string messsage)
        {
            return LogMessage(WELVIZO.OutputType.error, messsage);
        }
        public static bool SendWarning(string messsage)
        {
            return LogMessage(WELVIZO.OutputType.warning, messsage);
        }
        public static bool SendLog(string messsage)
        {
            return LogMessage(WELVIZO.OutputType.log, messsage);
        }
        /// <summary>
        /// Passes an empty title, which AddToTextLog leaves out, so an error record is just error
        /// followed by the message.
        /// </summary>
        public static bool LogMessage(WELVIZO.OutputType type, string messsage)
        {
            if (hasBeenInitilized == false) { return false; }
            if (settings.CanSend == false) { return false; }

            switch (settings.Output)
            {
                case OutputType.text:
                    // The cast keeps the numeric value of WELVIZO.OutputType, so its values must
                    // match log = 0, warning = 1 and error = 2 in AnalysisType for the record to
                    // carry the right name.
                    return AnalyticsTextOutput.AddToTextLog((AnalysisType)type, DataType.stringData, false, messsage, "");
            }
            return false;
        }
        #endregion

        #region Update
        /// <summary>
        /// The overloads differ only in the DataType and array flag they pass. The value is boxed
        /// into an object and the writer casts it back to the matching type.
        /// </summary>
        public static bool SendUpdate(AnalysisType eventType, float value = 0, string title = "untitled_event")
        {
            return Update(eventType, DataType.floatData, false, value, title);
        }
        public static bool SendUpdate(AnalysisType eventType, int value = 0, string title = "untitled_event")
        {
            return Update(eventType, DataType.intData, false, value, title);
        }
        public static bool SendUpdate(AnalysisType eventType, bool value = true, string title = "untitled_event")
        {
            return Update(eventType, DataType.boolData, false, value, title);
        }
        /// <summary>
        /// A call with only an event type and one string binds to the SendUpdate(eventType, title)
        /// overload, because C# prefers a candidate that needs no default arguments. To send a
        /// string value, pass a title as well.
        /// </summary>
        public static bool SendUpdate(AnalysisType eventType, string value = "", string title = "untitled_event")
        {
            return Update(eventType, DataType.stringData, false, value, title);
        }
        /// <summary>
        /// Each element becomes one field, in order. For example, new float[] { 1.5f, 2f } with
        /// title fps and type performance gives performance, fps, 1.5, 2.
        /// </summary>
        public static bool SendUpdate(AnalysisType eventType, float[] value = null, string title = "untitled_event")
        {
            return Update(eventType, DataType.floatData, true, value, title);
        }
        public static bool SendUpdate(AnalysisType eventType, int[] value = null, string title = "untitled_event")
        {
            return Update(eventType, DataType.intData, true, value, title);
        }
        public static bool SendUpdate(AnalysisType eventType, bool[] value = null, string title = "untitled_event")
        {
            return Update(eventType, DataType.boolData, true, value, title);
        }
        public static bool SendUpdate(AnalysisType eventType, string[] value = null, string title = "untitled_event")
        {
            return Update(eventType, DataType.stringData, true, value, title);
        }
        /// <summary>
        /// DataType.title has no case in the text writer, so the record holds the title followed by
        /// the text no value data.
        /// </summary>
        public static bool SendUpdate(AnalysisType eventType, string title)
        {
            return Update(eventType, DataType.title, false, null, title);
        }
        /// <summary>
        /// All SendUpdate overloads meet here. It makes the same initialization and consent checks
        /// as the typed helpers, then hands the raw value straight to the writer.
        /// </summary>
        static bool Update(AnalysisType eventType, DataType dataType, bool isArray, object value, string title)
        {
            if(hasBeenInitilized == false) { return false; }
            if (settings.CanSend == false) { return false; }

            switch (settings.Output)
            {
                case OutputType.text:
                    return AnalyticsTextOutput.AddToTextLog(eventType, dataType, isArray, value, title);
            }
            return false;
        } 
        #endregion

        #region design
        /// <summary>
        /// Design events are custom events that write their fields in argument order under the
        /// title "Design Update".
        /// </summary>
        public static bool SendDesignEventUpdate(string eventLevel1, string eventLevel2)
        {
            if (hasBeenInitilized == false) { return false; }
            if (settings.CanSend == false) { return false; }

            switch (settings.Output)
            {
                case OutputType.text:
                    return AnalyticsTextOutput.AddToTextLog(AnalysisType.custom, DataType.stringData, true, new string[] { eventLevel1, eventLevel2 }, "Design Update");
            }
            return false;
        }
        /// <summary>
        /// eventValue is written in the invariant culture, like the other float fields.
        /// </summary>
        public static bool SendDesignEventUpdate(string eventLevel1, string eventLevel2, float eventValue)
        {
            if (hasBeenInitilized == false) { return false; }
            if (settings.CanSend == false) { return false; }

            switch (settings.Output)
            {
                case OutputType.text:
                    return AnalyticsTextOutput.AddToTextLog(AnalysisType.custom, DataType.stringData, true, new string[] { eventLevel1, eventLevel2, eventValue.ToString(CultureInfo.InvariantCulture) }, "Design Update");
            }
            return false;
        }

        /// <summary>
        /// The fields follow the argument order, so the levels a, b and c give custom, Design
        /// Update, a, b, c.
        /// </summary>
        public static bool SendDesignEventUpdate(string eventLevel1, string eventLevel2, string eventLevel3)
        {
            if (hasBeenInitilized == false) { return false; }
            if (settings.CanSend == false) { return false; }

            switch (settings.Output)
            {
                case OutputType.text:
                    return AnalyticsTextOutput.AddToTextLog(AnalysisType.custom, DataType.stringData, true, new string[] { eventLevel1, eventLevel2, eventLevel3 }, "Design Update");
            }
            return false;
        }

        /// <summary>
        /// The value comes last, so a, b, c and 0.5 give the fields a, b, c, 0.5.
        /// </summary>
        public static bool SendDesignEventUpdate(string eventLevel1, string eventLevel2, string eventLevel3, float eventValue)
        {
            if (hasBeenInitilized == false) { return false; }
            if (settings.CanSend == false) { return false; }

            switch (settings.Output)
            {
                case OutputType.text:
                    return AnalyticsTextOutput.AddToTextLog(AnalysisType.custom, DataType.stringData, true, new string[] { eventLevel1, eventLevel2, eventLevel3, eventValue.ToString(CultureInfo.InvariantCulture) }, "Design Update");
            }
            return false;
        }

        /// <summary>
        /// Four level names, written in argument order after the title.
        /// </summary>
        public static bool SendDesignEventUpdate(string eventLevel1, string eventLevel2, string eventLevel3, string eventLevel4)
        {
            if (hasBeenInitilized == false) { return false; }
            if (settings.CanSend == false) { return false; }

            switch (settings.Output)
            {
                case OutputType.text:
                    return AnalyticsTextOutput.AddToTextLog(AnalysisType.custom, DataType.stringData, true, new string[] { eventLevel1, eventLevel2, eventLevel3, eventLevel4 }, "Design Update");
            }
            return false;
        }

        /// <summary>
        /// Four level names and then the value, which is formatted the same way as in the shorter
        /// float forms.
        /// </summary>
        public static bool SendDesignEventUpdate(string eventLevel1, string eventLevel2, string eventLevel3, string eventLevel4, float eventValue)
        {
            if (hasBeenInitilized == false) { return false; }
            if (settings.CanSend == false) { return false; }

            switch (settings.Output)
            {
                case OutputType.text:
                    return AnalyticsTextOutput.AddToTextLog(AnalysisType.custom, DataType.stringData, true, new string[] { eventLevel1, eventLevel2, eventLevel3, eventLevel4, eventValue.ToString(CultureInfo.InvariantCulture) }, "Design Update");
            }
            return false;
        }

        /// <summary>
        /// Five level names is the longest form that has no value.
        /// </summary>
        public static bool SendDesignEventUpdate(string eventLevel1, string eventLevel2, string eventLevel3, string eventLevel4, string eventLevel5)
        {
            if (hasBeenInitilized == false) { return false; }
            if (settings.CanSend == false) { return false; }

            switch (settings.Output)
            {
                case OutputType.text:
                    return AnalyticsTextOutput.AddToTextLog(AnalysisType.custom, DataType.stringData, true, new string[] { eventLevel1, eventLevel2, eventLevel3, eventLevel4, eventLevel5 }, "Design Update");
            }
            return false;
        }

        /// <summary>
        /// The longest design form: five level names and a value, six fields in all.
        /// </summary>
        public static bool SendDesignEventUpdate(string eventLevel1, string eventLevel2, string eventLevel3, string eventLevel4, string eventLevel5, float eventValue)
        {
            if (hasBeenInitilized == false) { return false; }
            if (settings.CanSend == false) { return false; }

            switch (settings.Output)
            {
                case OutputType.text:
                    return AnalyticsTextOutput.AddToTextLog(AnalysisType.custom, DataType.stringData, true, new string[] { eventLevel1, eventLevel2, eventLevel3, eventLevel4, eventLevel5, eventValue.ToString(CultureInfo.InvariantCulture) }, "Design Update");
            }
            return false;
        }

        /// <summary>
        /// A single-name event writes that name as its only field.
        /// </summary>
        public static bool SendDesignEventUpdate(string eventName)
        {
            if (hasBeenInitilized == false) { return false; }
            if (settings.CanSend == false) { return false; }

            switch (settings.Output)
            {
                case OutputType.text:
                    return AnalyticsTextOutput.AddToTextLog(AnalysisType.custom, DataType.stringData, true, new string[] { eventName }, "Design Update");
            }
            return false;
        }

        /// <summary>
        /// Example: SendDesignEventUpdate("tutorial_done", 12.5f) writes custom, Design Update,
        /// tutorial_done, 12.5.
        /// </summary>
        public static bool SendDesignEventUpdate(string eventName, float eventValue)
        {
            if (hasBeenInitilized == false) { return false; }
            if (settings.CanSend == false) { return false; }

            switch (settings.Output)
            {
                case OutputType.text:
                    return AnalyticsTextOutput.AddToTextLog(AnalysisType.custom, DataType.stringData, true, new string[] { eventName, eventValue.ToString(CultureInfo.InvariantCulture) }, "Design Update");
            }
            return false;
        }

        #endregion


        #region Enums
        /// <summary>
        /// AddToTextLog writes the member name as the first field of each record. log, warning and
        /// error hold 0 to 2 so that LogMessage can cast its level onto them.
        /// </summary>
        public enum AnalysisType
        {
            log=0,
            warning,
            error,
            IAP,
            performance,
            progression,
            custom,
            resource
        }


        /// <summary>
        /// Tells AddToTextLog how to unpack the value. title means there is no value, only the
        /// title.
        /// </summary>
        public enum DataType
        {
            title = 0,
            floatData,
            stringData,
            intData,
            boolData
        }

        /// <summary>
        /// Written by name into progression records, so renaming a member changes the logged text.
        /// </summary>
        public enum ProgressionType
        {
            Undefined = 0, Start = 1, Complete = 2, Fail = 3
        }

        /// <summary>
        /// text is the only output kind, and each send method's switch has a case for it alone.
        /// </summary>
        public enum OutputType
        {
            text = 0
        }
        #endregion

    }

}
