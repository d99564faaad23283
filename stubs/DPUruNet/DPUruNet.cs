// Stand-in for the fingerprint reader's SDK (DPUruNet), which cannot be had here: not the
// maker's code, only the members this project calls. Its one reader takes prints from files
// dropped into the folder named by the appSetting "fingerprintDropFolder" (default
// "FingerPrints" beside the program); a print's features are the file's bytes folded into
// FeatureLength averages, and two prints compare by how far those averages lie apart.
using System;
using System.Collections.Generic;
using System.Configuration;
using System.IO;
using System.Linq;
using System.Threading;
using System.Xml.Linq;

namespace DPUruNet
{
    public static class Constants
    {
        public enum ResultCode
        {
            DP_SUCCESS,
            DP_NO_DATA,
            DP_DEVICE_FAILURE,
            DP_INVALID_PARAMETER
        }
    }

    [Serializable]
    public class DataResult<T>
    {
        public T Data { get; set; }
        public Constants.ResultCode ResultCode { get; set; }
    }

    /// <summary>A captured print: the raw bytes of the dropped file.</summary>
    [Serializable]
    public class Fid
    {
        public Fid(byte[] bytes) { Bytes = bytes; }
        public byte[] Bytes { get; private set; }
    }

    /// <summary>A print's features, one average per fold of the captured bytes.</summary>
    [Serializable]
    public class Fmd
    {
        public const int FeatureLength = 64;

        public Fmd(byte[] bytes) { Bytes = bytes; }
        public byte[] Bytes { get; private set; }

        public static string SerializeXml(Fmd fmd)
        {
            return new XElement("Fmd", Convert.ToBase64String(fmd.Bytes)).ToString();
        }

        public static Fmd DeserializeXml(string xml)
        {
            return new Fmd(Convert.FromBase64String(XElement.Parse(xml).Value));
        }
    }

    public class CompareResult
    {
        public int Score { get; set; }
        public Constants.ResultCode ResultCode { get; set; }
    }

    public static class Comparison
    {
        /// <summary>
        /// The score is the mean distance of the two feature sets scaled to Int32.MaxValue: lower is
        /// closer, 0 for the same print. The view indexes are accepted for the callers' sake.
        /// </summary>
        public static CompareResult Compare(Fmd first, int firstView, Fmd second, int secondView)
        {
            if (first == null || second == null || first.Bytes.Length != second.Bytes.Length)
            {
                return new CompareResult { Score = int.MaxValue, ResultCode = Constants.ResultCode.DP_INVALID_PARAMETER };
            }
            double distance = 0;
            for (int i = 0; i < first.Bytes.Length; i++)
            {
                distance += Math.Abs(first.Bytes[i] - second.Bytes[i]);
            }
            var score = distance / (255.0 * first.Bytes.Length) * int.MaxValue;
            return new CompareResult { Score = (int)score, ResultCode = Constants.ResultCode.DP_SUCCESS };
        }
    }

    public static class FeatureExtraction
    {
        public static DataResult<Fmd> CreateFmdFromFid(Fid fid)
        {
            if (fid == null || fid.Bytes.Length == 0)
            {
                return new DataResult<Fmd> { ResultCode = Constants.ResultCode.DP_NO_DATA };
            }
            var sums = new long[Fmd.FeatureLength];
            var counts = new long[Fmd.FeatureLength];
            for (long i = 0; i < fid.Bytes.Length; i++)
            {
                var fold = (int)(i * Fmd.FeatureLength / fid.Bytes.Length);
                sums[fold] += fid.Bytes[i];
                counts[fold]++;
            }
            var features = new byte[Fmd.FeatureLength];
            for (int f = 0; f < features.Length; f++)
            {
                features[f] = counts[f] == 0 ? (byte)0 : (byte)(sums[f] / counts[f]);
            }
            return new DataResult<Fmd> { Data = new Fmd(features), ResultCode = Constants.ResultCode.DP_SUCCESS };
        }
    }

    public static class Enrollment
    {
        /// <summary>The enrolment template is the average of the scans' features.</summary>
        public static DataResult<Fmd> CreateEnrollmentFmd(IEnumerable<Fmd> scans)
        {
            var list = scans.ToList();
            if (list.Count == 0)
            {
                return new DataResult<Fmd> { ResultCode = Constants.ResultCode.DP_NO_DATA };
            }
            var features = new byte[Fmd.FeatureLength];
            for (int f = 0; f < features.Length; f++)
            {
                features[f] = (byte)Math.Round(list.Average(fmd => fmd.Bytes[f]));
            }
            return new DataResult<Fmd> { Data = new Fmd(features), ResultCode = Constants.ResultCode.DP_SUCCESS };
        }
    }

    public class CaptureResult
    {
        public Fid Data { get; set; }
        public Constants.ResultCode ResultCode { get; set; }
    }

    /// <summary>The reader: a folder watched for dropped print files.</summary>
    public class Reader
    {
        private readonly string folder;
        private volatile bool cancelled;

        private Reader(string folder)
        {
            this.folder = folder;
        }

        public static List<Reader> GetReaders()
        {
            var folder = ConfigurationManager.AppSettings["fingerprintDropFolder"] ?? "FingerPrints";
            if (!Path.IsPathRooted(folder))
            {
                folder = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, folder);
            }
            return new List<Reader> { new Reader(folder) };
        }

        public Constants.ResultCode Open()
        {
            try
            {
                Directory.CreateDirectory(folder);
                cancelled = false;
                return Constants.ResultCode.DP_SUCCESS;
            }
            catch (Exception)
            {
                return Constants.ResultCode.DP_DEVICE_FAILURE;
            }
        }

        /// <summary>
        /// Waits up to timeoutMilliseconds (-1: until cancelled) for a file in the folder, takes the
        /// oldest one and deletes it.
        /// </summary>
        public CaptureResult Capture(int timeoutMilliseconds)
        {
            var waited = 0;
            while (!cancelled && (timeoutMilliseconds < 0 || waited <= timeoutMilliseconds))
            {
                var file = new DirectoryInfo(folder).GetFiles().OrderBy(f => f.LastWriteTimeUtc).FirstOrDefault();
                if (file != null)
                {
                    try
                    {
                        var bytes = File.ReadAllBytes(file.FullName);
                        file.Delete();
                        return new CaptureResult { Data = new Fid(bytes), ResultCode = Constants.ResultCode.DP_SUCCESS };
                    }
                    catch (IOException)
                    {
                        // Still being written: try again on the next round.
                    }
                }
                Thread.Sleep(100);
                waited += 100;
            }
            return new CaptureResult { ResultCode = Constants.ResultCode.DP_NO_DATA };
        }

        public void CancelCapture()
        {
            cancelled = true;
        }
    }
}
