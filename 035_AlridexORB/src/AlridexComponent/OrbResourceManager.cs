using Alridex.ORB.MediaScheduler;
using System;
using System.Linq;
using System.Resources;
using taldero.Module;

namespace Alridex.ORB.AlridexComponent {
    /// <summary>
    /// A resource manager that answers string lookups from the current schedule instead of from
    /// resource files. ContentSchedule is set from outside; while it is null, every key returns an
    /// empty string.
    /// </summary>
    public sealed class OrbResourceManager : ResourceManager {

        /// <summary>
        /// Gets the orb schedule message.
        /// </summary>
        public OrbScheduleMessage ContentSchedule { get; set; }

        private readonly talderoModule log = new talderoModule(talderoModule.ModuleCode.AlridexORB);

        /// <summary>
        /// Gets the resource string value for the specified key
        /// </summary>
        /// <param name="key">The resource key</param>
        /// <returns>
        /// Returns the resource string for key.
        /// If key is empty or there is no schedule, Empty String is returned; if the parameter is not found, null is returned.
        /// </returns>
        public override string GetString(string key) {
            if (string.IsNullOrEmpty(key)) {
                return string.Empty;
            }

            string returnedValue = string.Empty;

            try {
                if (this.ContentSchedule != null) {
                    // The key is split on '[', ']' and '.', with empty parts dropped. So
                    // "Column[1].OrderListItemTextColor" becomes ["Column", "1",
                    // "OrderListItemTextColor"]. Any other key is looked up by its first part
                    // among the schedule-level parameters.
                    var keys = key.Split(new[] { "[", "]", "." }, StringSplitOptions.RemoveEmptyEntries);

                    if (keys.Length == 3 && keys[0] == "Column") {
                        int columnIndex = 0;

                        if (int.TryParse(keys[1], out columnIndex)) {
                            // A column index outside the range throws. The exception is logged and
                            // the empty string is returned, not null.
                            var column = this.ContentSchedule.Columns[columnIndex];
                            var result = column.Parameters.FirstOrDefault(p => p.ParameterName == keys[2]);
                            // Name matching is case-sensitive. A missing parameter gives null,
                            // which is different from the empty string returned for an empty key
                            // or a missing schedule.
                            returnedValue = result != null ? result.ParameterValue : null;
                        }
                    } else {
                        var result = this.ContentSchedule.Parameters.FirstOrDefault(p => p.ParameterName == keys[0]);
                        returnedValue = result != null ? result.ParameterValue : null;
                    }
                }
            } catch (Exception e) {

                    log.Error("Error reading resource key: " + key + ". Message: " + e.Message);
            }

            return returnedValue;
        }
    }
}
