/*
 * Wraps an employee primary key and its alert object from JSON; both are read-only once parsed.
 */
using Newtonsoft.Json;

namespace WPFElvoNix.JSONModel
{
    public class JsonEmpResponse
    {
        [JsonProperty("empPk")]
        long primaryKey;
        [JsonProperty("alertObject")]
        JsonAlertEmployee emp;

        public long PrimaryKey { get => primaryKey; }
        public JsonAlertEmployee Emp { get => emp; }
    }
}
