/*
 * Holds one employee row for display. Besides the wrapped JsonAlertEmployee, it carries a business
 * date, scheduled and actual times with their text forms, an avatar and several flags. It also has
 * eight alert indicators (sos, OT, minor, aca, break, eos, projOt, projAca), each made of an icon
 * name, an icon color, a counter, a bool counter flag and an alarm level. Every property passes
 * straight through to its field, except NotShowQuestionImg, which is computed. Equals and
 * GetHashCode go by the wrapped employee's PrimaryKey, so a row's identity rests on JsonEmployee
 * being set.
 */
using System;
using WPFElvoNix.Helpers;

namespace WPFElvoNix.JSONModel
{
    [Serializable]
    public class JsonUIEmployee
    {
        private string title;
        /// <summary>
        /// The four time fields here start null, so an unset time is null rather than
        /// DateTime.MinValue. actualEndTime, declared further down, follows the same rule.
        /// </summary>
        private DateTime? busiDate = null;
        private DateTime? scheduledStartTime = null;
        private DateTime? scheduledEndTime = null;
        private DateTime? actualStartTime = null;
        /// <summary>
        /// A WPF pack URI to avatar.png under Resources in the application's own assembly. It is
        /// shown until AvatarImage is assigned.
        /// </summary>
        private string avatarImage = "pack://application:,,,/Resources/avatar.png";
        private bool isHaveFingerPrint;
        /// <summary>
        /// A field initializer, so it copies Dashboard.isAllEmpTab once, when the row is built.
        /// Changing isAllEmpTab later leaves existing rows at their old value until SchStringShow
        /// is set.
        /// </summary>
        public bool schStringShow = Dashboard.isAllEmpTab;
        private string scheduledString;
        private string actualString;
        private bool isOnBreak;
        private bool isShared;
        private bool isMinor;
        /// <summary>
        /// Each of the eight indicators starts as FontAwesomeConstants.FA_CIRCLE in the short hex
        /// grey #888, with counter 0, counter flag false and alarm level 0. The same five-field
        /// pattern repeats down to projAcaAlarmLevel.
        /// </summary>
        private string sosIconName = FontAwesomeConstants.FA_CIRCLE;
        /// <summary>
        /// Capitalized unlike its neighbors, as are OTIconName and OTIconColor. The SosIconColor,
        /// OtIconName and OtIconColor properties are their public names.
        /// </summary>
        private string SOSIconColor = "#888";
        private int sosCounter;
        private bool isSosCounter;
        private int sosAlarmLevel;
        private string OTIconName = FontAwesomeConstants.FA_CIRCLE;
        private string OTIconColor = "#888";
        private int otCounter;
        private bool isOtCounter;
        private int otAlarmLevel;
        private string minorIconName = FontAwesomeConstants.FA_CIRCLE;
        private string minorIconColor = "#888";
        private int minorCounter;
        private bool isMinorCounter;
        private int minorAlarmLevel;
        private string acaIconName = FontAwesomeConstants.FA_CIRCLE;
        private string acaIconColor = "#888";
        private int acaCounter;
        private bool isAcaCounter;
        private int acaAlarmLevel;
        private string breakIconName = FontAwesomeConstants.FA_CIRCLE;
        private string breakIconColor = "#888";
        private int breakCounter;
        private bool isBreakCounter;
        private int breakAlarmLevel;
        private string eosIconName = FontAwesomeConstants.FA_CIRCLE;
        private string eosIconColor = "#888";
        private int eosCounter;
        private bool isEosCounter;
        private int eosAlarmLevel;
        private string projOtIconName = FontAwesomeConstants.FA_CIRCLE;
        private string projOtIconColor = "#888";
        private int projOtCounter;
        private bool isProjOtCounter;
        private int projOtAlarmLevel;
        private string projAcaIconName = FontAwesomeConstants.FA_CIRCLE;
        private string projAcaIconColor = "#888";
        private int projAcaCounter;
        private bool isProjAcaCounter;
        private int projAcaAlarmLevel;
        private DateTime? actualEndTime = null;
        /// <summary>
        /// The employee this row wraps. Equals and GetHashCode read its PrimaryKey, so it must be
        /// set before the row is compared or put into a hashed collection.
        /// </summary>
        private JsonAlertEmployee jsonEmployee;
        /// <summary>
        /// breakHrs, showQuestionImg and notShowQuestionImg are public fields that also have
        /// properties, so code can write them without going through the property.
        /// </summary>
        public string breakHrs;
        public Boolean showQuestionImg = false;
        public Boolean notShowQuestionImg = true;

        public bool SchStringShow
        {
            get
            {
                return schStringShow;
            }

            set
            {
                schStringShow = value;
            }
        }

        public bool ShowQuestionImg
        {
            get
            {
                return showQuestionImg;
            }

            set
            {
                showQuestionImg = value;
            }
        }

        /// <summary>
        /// Computed on each read as the inverse of showQuestionImg. It is false exactly when
        /// ShowQuestionImg is true, whether the flag was set through the property or through the
        /// public field.
        /// </summary>
        public bool NotShowQuestionImg
        {
            get
            {
                return !showQuestionImg;
            }

            set
            {
                notShowQuestionImg = value;
            }
        }

        /// <summary>
        /// A string, not a number; nothing in this class computes it.
        /// </summary>
        public string BreakHrs
        {
            get
            {
                return breakHrs;
            }

            set
            {
                breakHrs = value;
            }
        }

        public string Title
        {
            get
            {
                return title;
            }

            set
            {
                title = value;
            }
        }

        /// <summary>
        /// A nullable wrapper over busiDate; null means no date has been assigned.
        /// </summary>
        public Nullable<DateTime> BusiDate
        {
            get
            {
                return busiDate;
            }

            set
            {
                busiDate = value;
            }
        }

        /// <summary>
        /// ScheduledStartTime and ScheduledEndTime are independent; nothing here checks that the
        /// end comes after the start.
        /// </summary>
        public Nullable<DateTime> ScheduledStartTime
        {
            get
            {
                return scheduledStartTime;
            }

            set
            {
                scheduledStartTime = value;
            }
        }

        public Nullable<DateTime> ScheduledEndTime
        {
            get
            {
                return scheduledEndTime;
            }

            set
            {
                scheduledEndTime = value;
            }
        }

        /// <summary>
        /// Nothing here orders or checks the actual times against each other or against the
        /// schedule.
        /// </summary>
        public Nullable<DateTime> ActualStartTime
        {
            get
            {
                return actualStartTime;
            }

            set
            {
                actualStartTime = value;
            }
        }

        public string AvatarImage
        {
            get
            {
                return avatarImage;
            }

            set
            {
                avatarImage = value;
            }
        }

        /// <summary>
        /// ScheduledString and ActualString are text kept alongside the DateTime values. Updating a
        /// time does not refresh its string, so callers set both.
        /// </summary>
        public string ScheduledString
        {
            get
            {
                return scheduledString;
            }

            set
            {
                scheduledString = value;
            }
        }

        public string ActualString
        {
            get
            {
                return actualString;
            }

            set
            {
                actualString = value;
            }
        }

        /// <summary>
        /// IsOnBreak, IsShared and IsMinor are plain flags that default to false. IsMinor is
        /// separate from the minor indicator group, which has its own icon and counter fields.
        /// </summary>
        public bool IsOnBreak
        {
            get
            {
                return isOnBreak;
            }

            set
            {
                isOnBreak = value;
            }
        }

        public bool IsShared
        {
            get
            {
                return isShared;
            }

            set
            {
                isShared = value;
            }
        }

        public bool IsMinor
        {
            get
            {
                return isMinor;
            }

            set
            {
                isMinor = value;
            }
        }

        /// <summary>
        /// The sos indicator. These five properties map one-to-one onto sosIconName, SOSIconColor,
        /// sosCounter, isSosCounter and sosAlarmLevel, and setting one does not change the others.
        /// </summary>
        public string SosIconName
        {
            get
            {
                return sosIconName;
            }

            set
            {
                sosIconName = value;
            }
        }

        public string SosIconColor
        {
            get
            {
                return SOSIconColor;
            }

            set
            {
                SOSIconColor = value;
            }
        }

        /// <summary>
        /// A plain int with no range or sign check. IsSosCounter is a separate bool, so a nonzero
        /// count and a false flag can exist together.
        /// </summary>
        public int SosCounter
        {
            get
            {
                return sosCounter;
            }

            set
            {
                sosCounter = value;
            }
        }

        public bool IsSosCounter
        {
            get
            {
                return isSosCounter;
            }

            set
            {
                isSosCounter = value;
            }
        }

        /// <summary>
        /// Stored as given, with no range check. Nothing in this class maps a level to a color or
        /// icon, so the icon name and color must be set alongside it.
        /// </summary>
        public int SosAlarmLevel
        {
            get
            {
                return sosAlarmLevel;
            }

            set
            {
                sosAlarmLevel = value;
            }
        }

        /// <summary>
        /// Same five-member shape as the sos group; its icon fields are OTIconName and OTIconColor.
        /// </summary>
        public string OtIconName
        {
            get
            {
                return OTIconName;
            }

            set
            {
                OTIconName = value;
            }
        }

        public string OtIconColor
        {
            get
            {
                return OTIconColor;
            }

            set
            {
                OTIconColor = value;
            }
        }

        public int OtCounter
        {
            get
            {
                return otCounter;
            }

            set
            {
                otCounter = value;
            }
        }

        public bool IsOtCounter
        {
            get
            {
                return isOtCounter;
            }

            set
            {
                isOtCounter = value;
            }
        }

        public int OtAlarmLevel
        {
            get
            {
                return otAlarmLevel;
            }

            set
            {
                otAlarmLevel = value;
            }
        }

        /// <summary>
        /// The minor indicator group, with the same shape as sos: icon name, icon color, counter,
        /// counter flag and alarm level.
        /// </summary>
        public string MinorIconName
        {
            get
            {
                return minorIconName;
            }

            set
            {
                minorIconName = value;
            }
        }

        public string MinorIconColor
        {
            get
            {
                return minorIconColor;
            }

            set
            {
                minorIconColor = value;
            }
        }

        public int MinorCounter
        {
            get
            {
                return minorCounter;
            }

            set
            {
                minorCounter = value;
            }
        }

        public bool IsMinorCounter
        {
            get
            {
                return isMinorCounter;
            }

            set
            {
                isMinorCounter = value;
            }
        }

        public int MinorAlarmLevel
        {
            get
            {
                return minorAlarmLevel;
            }

            set
            {
                minorAlarmLevel = value;
            }
        }

        /// <summary>
        /// The aca indicator group, with the same five-member shape as sos.
        /// </summary>
        public string AcaIconName
        {
            get
            {
                return acaIconName;
            }

            set
            {
                acaIconName = value;
            }
        }

        public string AcaIconColor
        {
            get
            {
                return acaIconColor;
            }

            set
            {
                acaIconColor = value;
            }
        }

        public int AcaCounter
        {
            get
            {
                return acaCounter;
            }

            set
            {
                acaCounter = value;
            }
        }

        public bool IsAcaCounter
        {
            get
            {
                return isAcaCounter;
            }

            set
            {
                isAcaCounter = value;
            }
        }

        public int AcaAlarmLevel
        {
            get
            {
                return acaAlarmLevel;
            }

            set
            {
                acaAlarmLevel = value;
            }
        }

        /// <summary>
        /// The break indicator group is independent of IsOnBreak and BreakHrs; setting its icon or
        /// counter changes neither.
        /// </summary>
        public string BreakIconName
        {
            get
            {
                return breakIconName;
            }

            set
            {
                breakIconName = value;
            }
        }

        public string BreakIconColor
        {
            get
            {
                return breakIconColor;
            }

            set
            {
                breakIconColor = value;
            }
        }

        public int BreakCounter
        {
            get
            {
                return breakCounter;
            }

            set
            {
                breakCounter = value;
            }
        }

        public bool IsBreakCounter
        {
            get
            {
                return isBreakCounter;
            }

            set
            {
                isBreakCounter = value;
            }
        }

        public int BreakAlarmLevel
        {
            get
            {
                return breakAlarmLevel;
            }

            set
            {
                breakAlarmLevel = value;
            }
        }

        /// <summary>
        /// The eos indicator group, with the same shape as sos.
        /// </summary>
        public string EosIconName
        {
            get
            {
                return eosIconName;
            }

            set
            {
                eosIconName = value;
            }
        }

        public string EosIconColor
        {
            get
            {
                return eosIconColor;
            }

            set
            {
                eosIconColor = value;
            }
        }

        public int EosCounter
        {
            get
            {
                return eosCounter;
            }

            set
            {
                eosCounter = value;
            }
        }

        public bool IsEosCounter
        {
            get
            {
                return isEosCounter;
            }

            set
            {
                isEosCounter = value;
            }
        }

        public int EosAlarmLevel
        {
            get
            {
                return eosAlarmLevel;
            }

            set
            {
                eosAlarmLevel = value;
            }
        }

        /// <summary>
        /// projOt and projAca are two more groups of the same shape. They are separate from the OT
        /// and aca groups, so each pair is updated on its own.
        /// </summary>
        public string ProjOtIconName
        {
            get
            {
                return projOtIconName;
            }

            set
            {
                projOtIconName = value;
            }
        }

        public string ProjOtIconColor
        {
            get
            {
                return projOtIconColor;
            }

            set
            {
                projOtIconColor = value;
            }
        }

        public int ProjOtCounter
        {
            get
            {
                return projOtCounter;
            }

            set
            {
                projOtCounter = value;
            }
        }

        public bool IsProjOtCounter
        {
            get
            {
                return isProjOtCounter;
            }

            set
            {
                isProjOtCounter = value;
            }
        }

        public int ProjOtAlarmLevel
        {
            get
            {
                return projOtAlarmLevel;
            }

            set
            {
                projOtAlarmLevel = value;
            }
        }

        public string ProjAcaIconName
        {
            get
            {
                return projAcaIconName;
            }

            set
            {
                projAcaIconName = value;
            }
        }

        public string ProjAcaIconColor
        {
            get
            {
                return projAcaIconColor;
            }

            set
            {
                projAcaIconColor = value;
            }
        }

        public int ProjAcaCounter
        {
            get
            {
                return projAcaCounter;
            }

            set
            {
                projAcaCounter = value;
            }
        }

        public bool IsProjAcaCounter
        {
            get
            {
                return isProjAcaCounter;
            }

            set
            {
                isProjAcaCounter = value;
            }
        }

        public int ProjAcaAlarmLevel
        {
            get
            {
                return projAcaAlarmLevel;
            }

            set
            {
                projAcaAlarmLevel = value;
            }
        }

        /// <summary>
        /// Starts null like the other time fields, though it is declared among the indicator fields
        /// rather than next to actualStartTime.
        /// </summary>
        public Nullable<DateTime> ActualEndTime
        {
            get
            {
                return actualEndTime;
            }

            set
            {
                actualEndTime = value;
            }
        }

        /// <summary>
        /// Setting a different employee here changes this row's Equals and GetHashCode results.
        /// Swap it only while the row is outside any HashSet and is not a dictionary key.
        /// </summary>
        public JsonAlertEmployee JsonEmployee
        {
            get
            {
                return jsonEmployee;
            }

            set
            {
                jsonEmployee = value;
            }
        }

        /// <summary>
        /// A plain flag, false until set; nothing here checks it against any fingerprint data.
        /// </summary>
        public bool IsHaveFingerPrint
        {
            get
            {
                return isHaveFingerPrint;
            }

            set
            {
                isHaveFingerPrint = value;
            }
        }


        /// <summary>
        /// Two rows are equal when their wrapped employees have the same PrimaryKey. It throws if
        /// either row's JsonEmployee is null. GetHashCode follows the same PrimaryKey.
        /// </summary>
        public override bool Equals(object obj)
        {
            // The as operator yields null for a null argument or for an object of another type, so
            // both cases return false instead of throwing.
            var uiEmployee = obj as JsonUIEmployee;
            if (uiEmployee == null)
            {
                return false;
            }
            // Rows with different titles, times or indicators still count as equal when their
            // wrapped keys match. So List.Contains or Remove called with a new row finds the old
            // row for the same employee.
            return this.JsonEmployee.PrimaryKey.Equals(uiEmployee.JsonEmployee.PrimaryKey);
        }

        /// <summary>
        /// Hashes the same PrimaryKey that Equals compares, so two rows that are equal always share
        /// a hash code, as HashSet and Dictionary require.
        /// </summary>
        public override int GetHashCode()
        {
            return this.JsonEmployee.PrimaryKey.GetHashCode();
        }
    }
}
