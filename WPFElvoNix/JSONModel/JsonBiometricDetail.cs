/*
 * Holds one biometric record: primary key and save number, fingerprint data as a base64 string
 * read from the detailString key, and a raw byte array that JSON does not fill; equality compares
 * only the byte arrays.
 */
using System;
using Newtonsoft.Json;

namespace WPFElvoNix.JSONModel {

    
    [Serializable]
    public class JsonBiometricDetail {
        [JsonProperty("primaryKey")] private long primaryKey;
        [JsonProperty("saveNo")] private long saveNo;
        [JsonProperty("detailString")]
        private string fingerDataBase64; 
        /// <summary>
        /// Private and unannotated, so JSON.NET leaves it null; callers set it through FingerData.
        /// </summary>
        private byte[] fingerData;

        public byte[] FingerData {
            get { return fingerData; }
            set { fingerData = value; }
        }
        public string FingerDataBase64 {
            get { return fingerDataBase64; }
            set { fingerDataBase64 = value; }
        }
        public long PrimaryKey {
            get { return primaryKey; }
            set { primaryKey = value; }
        }
        public long SaveNo {
            get { return saveNo; }
            set { saveNo = value; }
        }
        public override bool Equals(object obj) {
            var biometricObj = obj as JsonBiometricDetail;
            if (biometricObj == null) {
                return false;
            }
            var a1 = biometricObj.FingerData;
            var a2 = this.FingerData;
            // Two null arrays are equal; a null against a non-null array, even an empty one, is
            // not.
            if (a1 == null || a2 == null) {
                return a1 == a2;
            }
            if (a1.Length != a2.Length) {
                return false;
            }
            for (int i = 0; i < a1.Length; i++) {
                if (a1[i] != a2[i]) {
                    return false;
                }
            }
            return true;
        }
    }
}
