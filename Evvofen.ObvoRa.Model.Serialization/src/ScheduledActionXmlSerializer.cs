/*
 * Writes a ScheduledAction as a scheduled_action element and reads one back into the model given
 * to the constructor. BuildXml streams through an XmlWriter into a string and parses the result,
 * placing Desc and id as attributes and each other setting in its own named entry written by
 * WriteInstanceValueString; LoadXml reads the same names with a value attribute. Dates and times
 * use en-US formatting, the seven weekday flags travel as one comma-separated Days value, and the
 * two monthly modes share the text Monthly and are told apart on load by which monthly number is
 * present.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Xml;
using System.Xml.Linq;
using Evvofen.ObvoRa.Model;
using Evvofen.ObvoRa.Types;

namespace Evvofen.ObvoRa.Model.Serialization
{
    public class ScheduledActionXmlSerializer : ObvoRaXmlSerializer<ScheduledAction>
    {
        #region Build and Load Xml

        public override XElement BuildXml()
        {
            using (StringWriter sw = new StringWriter())
            {
                using (XmlWriter xw = XmlWriter.Create(sw))
                {
                    // XmlWriter accepts attributes only before the element's content, so Desc and
                    // id are written before any instance value.
                    xw.WriteStartElement("scheduled_action");
                    
                    #region Description
                    if (Model.Description != null)
                    {
                        xw.WriteAttributeString("Desc", Model.Description);
                    }
                    #endregion

                    #region Properties
                    //ID
                    xw.WriteAttributeString("id", Model.ID.ToString());

                    //Action ID
                    xw.WriteInstanceValueString("ActionID", null, Model.ActionID.ToString());

                    //All Day
                    xw.WriteInstanceValueString("AllDay", null, Model.AllDay.ToString());

                    //One Time
                    xw.WriteInstanceValueString("OneTime", null, Model.OneTime.ToString());

                    //Enabled
                    xw.WriteInstanceValueString("Enabled", null, Model.Enabled.ToString());

                    //Culture Info
                    var culture = new CultureInfo("en-US");

                    //Start Date
                    if (Model.StartDate.HasValue)
                    {
                        // The fixed en-US culture keeps the date and time text the same whatever
                        // the machine's current culture is.
                        xw.WriteInstanceValueString("StartDate", null, Model.StartDate.Value.ToString(culture));
                    }

                    //Stop Date
                    if (Model.StopDate.HasValue)
                    {
                        xw.WriteInstanceValueString("StopDate", null, Model.StopDate.Value.ToString(culture));
                    }
                    //Start Time
                    if (Model.StartTime.HasValue)
                    {
                        xw.WriteInstanceValueString("StartTime", null, Model.StartTime.Value.ToString(culture));
                    }
                    //Stop Time
                    if (Model.StopTime.HasValue)
                    {
                        xw.WriteInstanceValueString("StopTime", null, Model.StopTime.Value.ToString(culture));
                    }

                    //Interval
                    if (Model.Interval.HasValue)
                    {
                        // Values within 0.001 of a whole number are written as that number
                        // truncated; others are multiplied by -60 and truncated. For example 2.0
                        // gives 2, 2.9996 passes the check but truncates to 2, and 0.5 gives -30.
                        xw.WriteInstanceValueString("ActionInterval", null,
                            Math.Abs(Model.Interval.Value - Math.Round(Model.Interval.Value)) < 0.001
                                ? ((int)Model.Interval.Value).ToString()
                                : ((int)(Model.Interval * -60)).ToString());
                    }

                    // Flags are collected in Sunday-to-Saturday order; Monday and Friday together
                    // give Monday,Friday, and no flags give an empty string.
                    var daysList = new List<string>();
                    if(Model.Sunday)
                    {
                        daysList.Add("Sunday");
                    }
                    if (Model.Monday)
                    {
                        daysList.Add("Monday");
                    }
                    if (Model.Tuesday)
                    {
                        daysList.Add("Tuesday");
                    }
                    if (Model.Wednesday)
                    {
                        daysList.Add("Wednesday");
                    }
                    if (Model.Thursday)
                    {
                        daysList.Add("Thursday");
                    }
                    if (Model.Friday)
                    {
                        daysList.Add("Friday");
                    }
                    if (Model.Saturday)
                    {
                        daysList.Add("Saturday");
                    }
                    var days = string.Join(",", daysList);

                    //mode
                    switch (Model.Mode)
                    {
                        // Only these five modes write a Mode entry; any other value writes none.
                        case ScheduleMode.Daily:
                            xw.WriteInstanceValueString("Mode", null, "Daily");
                            break;
                        case ScheduleMode.Monthly:
                            xw.WriteInstanceValueString("Mode", null, "Monthly");
                            break;
                        // MonthlyDayWeek is written as Monthly too, and LoadXml recovers it from
                        // MonthlyDayNumber and MonthlyWeek, which are written on every call; a
                        // null one formats as an empty string.
                        case ScheduleMode.MonthlyDayWeek:
                            xw.WriteInstanceValueString("Mode", null, "Monthly");
                            break;
                        case ScheduleMode.Weekly:
                            xw.WriteInstanceValueString("Mode", null, "Weekly");
                            break;
                        case ScheduleMode.Yearly:
                            xw.WriteInstanceValueString("Mode", null, "Yearly");
                            break;
                    }

                    //month week
                    xw.WriteInstanceValueString("MonthlyWeek", null, Model.MonthlyWeek.ToString());

                    //days
                    if (!string.IsNullOrWhiteSpace(days))
                    {
                        // When no weekday is set the Days entry is omitted, so loading it leaves
                        // the model's day flags unchanged.
                        xw.WriteInstanceValueString("Days", null, days);
                    }

                    //monthly day number
                    xw.WriteInstanceValueString("MonthlyDayNumber", null, Model.MonthlyDayNumber.ToString());
 
                    #endregion

                    xw.WriteEndElement();
                    // Closing flushes the writer's buffer into the StringWriter; reading sw before
                    // this could yield incomplete XML.
                    xw.Close();
                    return XElement.Parse(sw.ToString());
                }
            }
        }

        /// <summary>
        /// Settings with a default are always overwritten: a missing id gives 0, Enabled defaults
        /// to true, AllDay and OneTime to false. The date, time, monthly and interval fields and
        /// ActionID take the read result directly with no HasValue check, while Desc and the day
        /// flags change only when their data is present. Interval takes the ActionInterval number
        /// as written.
        /// </summary>
        public override void LoadXml(XElement el)
        {
            //ID
            Model.ID = el.ReadInt("id").GetValueOrDefault();

            //Description
            var descAttribute = el.Attribute("Desc");
            if (descAttribute != null)
            {
                Model.Description = descAttribute.Value;
            }

            //Start Time
            var startTime = el.ReadDateTime("StartTime", "value");
            Model.StartTime = startTime;

            //Stop Time
            var stopTime = el.ReadDateTime("StopTime", "value");
            Model.StopTime = stopTime;

            //Start Date
            var startDate = el.ReadDateTime("StartDate", "value");
            Model.StartDate = startDate;

            //Stop Date
            var stopDate = el.ReadDateTime("StopDate", "value");
            Model.StopDate = stopDate;

            //Monthly Day Number
            Model.MonthlyDayNumber = el.ReadInt("MonthlyDayNumber", "value");

            //Monthly Week
            Model.MonthlyWeek = el.ReadInt("MonthlyWeek", "value");

            //Interval
            Model.Interval = el.ReadFloat("ActionInterval", "value");

            //Enabled
            Model.Enabled = el.ReadBool("Enabled", "value").GetValueOrDefault(true);

            //All Day
            Model.AllDay = el.ReadBool("AllDay", "value").GetValueOrDefault();

            //One Time
            Model.OneTime = el.ReadBool("OneTime", "value").GetValueOrDefault();

            //ScheduleMode
            var scheduleMode = (string) el.ReadValueString("Mode", "value");
            // MonthlyDayNumber and MonthlyWeek are read above, before this block, because the
            // Monthly branches depend on them.
            if (string.IsNullOrWhiteSpace(scheduleMode))
            {
                Model.Mode = ScheduleMode.Daily;
            }
            else if (scheduleMode == "Monthly" && Model.MonthlyDayNumber.HasValue)
            {
                // A day number takes precedence: Monthly with day number 15 becomes Monthly even
                // if MonthlyWeek is also set; with no day number but week 2 it becomes
                // MonthlyDayWeek; with neither, the enum parse below yields Monthly.
                Model.Mode = ScheduleMode.Monthly;
            }
            else if (scheduleMode == "Monthly" && Model.MonthlyWeek.HasValue)
            {
                Model.Mode = ScheduleMode.MonthlyDayWeek;
            }
            else if (!string.IsNullOrWhiteSpace(scheduleMode) && Enum.TryParse(scheduleMode, true, out ScheduleMode modeValue))
            {
                // Case-insensitive parse, so weekly maps to Weekly; text that names no
                // ScheduleMode member leaves Mode unchanged.
                Model.Mode = modeValue;
            }            

            //Days
            var days = (string) el.ReadValueString("Days", "value");
            if (!string.IsNullOrWhiteSpace(days))
            {
                // Matching is a case-insensitive substring search, so separators and order do not
                // matter, and every flag is reset: Days of MONDAY;friday sets only Monday and
                // Friday.
                Model.Sunday = days.IndexOf("sunday", StringComparison.OrdinalIgnoreCase) >= 0;
                Model.Monday = days.IndexOf("monday", StringComparison.OrdinalIgnoreCase) >= 0;
                Model.Tuesday = days.IndexOf("tuesday", StringComparison.OrdinalIgnoreCase) >= 0;
                Model.Wednesday = days.IndexOf("wednesday", StringComparison.OrdinalIgnoreCase) >= 0;
                Model.Thursday = days.IndexOf("thursday", StringComparison.OrdinalIgnoreCase) >= 0;
                Model.Friday = days.IndexOf("friday", StringComparison.OrdinalIgnoreCase) >= 0;
                Model.Saturday = days.IndexOf("saturday", StringComparison.OrdinalIgnoreCase) >= 0;
            }

            // Replaces any previous ActionID, with null when ReadInt yields no value.
            Model.ActionID = el.ReadInt("ActionID", "value");
        }
        #endregion

        public ScheduledActionXmlSerializer(ScheduledAction model) : base(model)
        {
        }
    }
}
