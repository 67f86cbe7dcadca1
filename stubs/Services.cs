// Stand-ins for device and ad services that are not rebuilt: ReplayKit keeps its recording state
// and records nothing; Advertisement shows no ad and answers Failed unless a test sets the answer.
using System;

namespace UnityEngine.Apple.ReplayKit
{
    public static class ReplayKit
    {
        public static bool isRecording { get; private set; }
        public static bool recordingAvailable { get; private set; }

        public static bool StartRecording() => isRecording = true;

        public static bool StopRecording()
        {
            if (!isRecording) return false;
            isRecording = false;
            return recordingAvailable = true;
        }

        public static bool Preview() => recordingAvailable;

        internal static void Reset() => isRecording = recordingAvailable = false;
    }
}

namespace UnityEngine.Advertisements
{
    public enum ShowResult { Failed, Skipped, Finished }

    public class ShowOptions
    {
        public Action<ShowResult> resultCallback;
    }

    public static class Advertisement
    {
        static ShowResult answer;

        // Host side, for a test only: the answer of the next ads.
        public static void SetAnswer(ShowResult result) => answer = result;
        internal static void Reset() => answer = ShowResult.Failed;

        public static void Show(string placementId, ShowOptions showOptions) => showOptions.resultCallback?.Invoke(answer);
    }
}
