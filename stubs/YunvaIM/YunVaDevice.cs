// Stand-in for the recording/playback device behind the YunVa SDK: plain, no audio; a clip lasts in frame time.
using System;
using System.IO;
using UnityEngine;
using S = YunvaIM.YunVaService;

namespace YunvaIM
{
    public partial class YunVaImSDK
    {
        /// <summary>
        /// Fake device: recording writes a placeholder file and times the clip by Time.time.
        /// Playback succeeds only for urls that a voice send registered, and it finishes in
        /// TickDevice once the clip's length has passed. While a clip is recording with volume on,
        /// TickDevice also fires volume notifies.
        /// </summary>
        bool volumeOn, playing;
        string recordPath;
        float recordStart, playEnd;
        Action<ImRecordFinishPlayResp> onPlayed;

        public void RecordSetInfoReq(bool isOpenVolume) { volumeOn = isOpenVolume; }

        public void RecordStartRequest(string filePath, string ext)
        {
            File.WriteAllText(filePath, "#!AMR\n");
            recordPath = filePath;
            recordStart = Time.time;
            S.EnsureRunner();
        }

        // A null callback drops the clip and its file.
        public void RecordStopRequest(Action<ImRecordStopResp> response)
        {
            bool on = recordPath != null;
            if (on && response == null)
            {
                File.Delete(recordPath);
            }
            S.Reply(response, new ImRecordStopResp { result = on ? 0 : 1, strfilepath = recordPath ?? "",
                time = on ? (uint)Math.Round((Time.time - recordStart) * 1000) : 0 });
            recordPath = null;
        }

        // Succeeds only for a url an upload returned.
        public void RecordStartPlayRequest(string filePath, string url, string ext, Action<ImRecordFinishPlayResp> response)
        {
            if (!S.voices.TryGetValue(url ?? "", out int ms))
            {
                S.Reply(response, new ImRecordFinishPlayResp { result = 1 });
                return;
            }
            RecordStopPlayRequest();
            playing = true;
            onPlayed = response;
            playEnd = Time.time + ms / 1000f;
            S.EnsureRunner();
        }

        // A stopped clip ends like a finished one.
        public void RecordStopPlayRequest()
        {
            S.Reply(playing ? onPlayed : null, new ImRecordFinishPlayResp());
            playing = false;
        }

        internal void TickDevice()
        {
            if (recordPath != null && volumeOn)
            {
                int v = (int)(50 + 40 * Math.Sin((Time.time - recordStart) * 6));
                S.Fire(ProtocolEnum.IM_RECORD_VOLUME_NOTIFY, new ImRecordVolumeNotify { v_volume = v });
            }
            if (playing && Time.time >= playEnd)
            {
                playing = false;
                onPlayed?.Invoke(new ImRecordFinishPlayResp());
            }
        }
    }
}
