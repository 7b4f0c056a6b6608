using UnityEngine;
using System;
using System.Globalization;
using System.IO;

namespace WELVIZO.Analytics.Internal
{
    /// <summary>
    /// Builds one comma-separated line per event and appends it to a log file under the project's
    /// parent folder.
    /// </summary>
    public static class AnalyticsTextOutput
    {
        /// <summary>
        /// The application start time, worked out when the first line is logged.
        /// </summary>
        private static DateTime? logStartTime;

        /// <summary>
        /// Line format is "&lt;eventType&gt;[, &lt;title&gt;], &lt;values...&gt;". For example,
        /// custom, "Hits" and new[]{1, 2} give "custom, Hits, 1, 2".
        /// </summary>
        public static bool AddToTextLog(AnalyticsWrapper.AnalysisType eventType, AnalyticsWrapper.DataType dataType, bool isArray, object value, string title)
        {
            string sep = ", ";
            string dataToPrint = eventType.ToString();
            // A null title is not equal to "", so it still adds an empty field: "custom, , ...".
            if (title != "")
            { dataToPrint += sep + title; }
            switch (dataType)
            {
                case AnalyticsWrapper.DataType.boolData:
                    bool[] boolArray = AnalyticsUtils.ExtractBools(value, isArray);
                    for (int i = 0; i < boolArray.Length; i++)
                    {
                        dataToPrint += sep + boolArray[i];
                    }
                    break;
                case AnalyticsWrapper.DataType.floatData:
                    float[] floatArray = AnalyticsUtils.ExtractFloats(value, isArray);
                    for (int i = 0; i < floatArray.Length; i++)
                    {
                        dataToPrint += sep + floatArray[i].ToString(CultureInfo.InvariantCulture);
                    }
                    break;
                case AnalyticsWrapper.DataType.intData:
                    int[] intArray = AnalyticsUtils.ExtractInts(value, isArray);
                    for (int i = 0; i < intArray.Length; i++)
                    {
                        dataToPrint += sep + intArray[i];
                    }
                    break;
                case AnalyticsWrapper.DataType.stringData:
                    string[] strArray = AnalyticsUtils.ExtractStrings(value, isArray);
                    for (int i = 0; i < strArray.Length; i++)
                    {
                        // A null element is written as an empty field.
                        dataToPrint += sep + strArray[i];
                    }
                    break;
                default:
                    dataToPrint += sep + "no value data";
                    break;
            }

            LogDataToFile(dataToPrint);
            return true;
        }

        private static void LogDataToFile(string dataToPrint)
        {
            // Seconds since startup are subtracted from now to get the application start time. For
            // example, 12:00:30 minus 30 s gives 12:00:00.
            float logStartTimestamp = Time.realtimeSinceStartup;
            // The file name and the bracketed timestamp both use this start time. It is kept from
            // the first line, so lines from one session share one file, and each line carries the
            // session start rather than the event time.
            DateTime logTime = logStartTime ??= DateTime.Now.AddSeconds(-logStartTimestamp);
            //Create new log name 
            string logName = Application.productName + "_" + Application.companyName + "__" + logTime.Day + "-" + logTime.Month + "-" + logTime.Year + "__" + logTime.Hour + "-" + logTime.Minute + "-" + logTime.Second + ".log";
            // Fields are not zero-padded, so 9:05:07.042 is written as "9.5.7:42".
            string timeFormat = "[" + logTime.Year + "." + logTime.Month + "." + logTime.Day + " :: " + logTime.Hour + "." + logTime.Minute + "." + logTime.Second + ":" + logTime.Millisecond + "] ";
            //Check folder exist
            string filePath = Application.dataPath + "/../Analytics/";
            // The folder sits one level above Application.dataPath and is created on first use.
            if (!Directory.Exists(filePath))
            {
                Directory.CreateDirectory(filePath);
            }
            //Write data to file
            StreamWriter sw = new StreamWriter(filePath + logName, true);
            // The file is opened in append mode and closed on every call, so each event is flushed
            // at once.
            sw.WriteLine(timeFormat + dataToPrint);
            sw.Close();
        }

    }

}
