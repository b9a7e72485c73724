// Stand-in of the component's native ripping engine, which is not rebuilt here: it keeps the
// state that the component reads where it reads it, and reports back through the ripping thread
// context as the engine does. Ripper: server info at 256, thread context at 284, request number
// at 288. Radio rip manager: running flag at 64, download list at 48 (head 52, tail 56, count
// 60; nodes: next, previous, download id). Reporter: running flag at 84. Observer: event at 228,
// signaled while it runs, restarts counted at 232. Decoder manager: device at 0, paused at 4,
// buffers played at 8. MP3 stream: quality at 0, bitrate at 4, sample rate at 8.
internal unsafe partial class Module1
{
    internal static int pendingCutStatistics, uploadedCutStatistics, engineLastError;

    /// <summary>
    /// Starts a ripper for the server; it reports that it started and its record state.
    /// </summary>
    internal static CRipperBase* StartRipper(uint ripMode, CServerInfo* info, IRippingThreadContext* context)
    {
        CRipperBase* ripper = (CRipperBase*)@new((uint)sizeof(CRipperBase));
        *(uint*)((byte*)ripper + 256) = (uint)info;
        SetThreadContext(ripper, context);
        OnRipperStarted((CRippingThreadContextImpl*)context, (ATL.af*)info);
        ReportRecordState((CRippingThreadContextImpl*)context, (ATL.af*)info, ripMode, true);
        return ripper;
    }

    internal static void ResetRequestNumber(CRipperBase* ripper) => *(int*)((byte*)ripper + 288) = 0;

    internal static uint GetServerInfoIp(CServerInfo* info) => *(uint*)((byte*)info + 8);

    internal static ushort ToQualityCode(CRippingThread* thread, int quality) => (ushort)quality;

    internal static int GetStreamQualityAndThreshold(CRTMP3Stream* stream, uint* bitrate, uint* sampleRate, int* silenceQualityThresholdLevel) => GetStreamQuality(stream, bitrate, sampleRate);

    internal static int GetStreamQuality(CRTMP3Stream* stream, uint* bitrate, uint* sampleRate)
    {
        *bitrate = *(uint*)((byte*)stream + 4);
        *sampleRate = *(uint*)((byte*)stream + 8);
        return *(int*)stream;
    }

    /// <summary>
    /// The parser takes two names for the same track when they differ only in case.
    /// </summary>
    internal static bool IsSameTrackName(CTrackNameParser* parser, ATL.af* name, ATL.af* currentName)
    {
        return string.Equals(new string(GetString((ATL.ah*)name)), new string(GetString((ATL.ah*)currentName)), System.StringComparison.OrdinalIgnoreCase);
    }

    internal static int eam() => engineLastError;

    internal static bool StartRadioRipManager(CRadioRipManager* manager)
    {
        *(int*)((byte*)manager + 64) = 1;
        return true;
    }

    /// <summary>
    /// Stops the manager and every download it has.
    /// </summary>
    internal static void StopRadioRipManager(CRadioRipManager* manager)
    {
        *(int*)((byte*)manager + 64) = 0;
        while (*(int*)((byte*)manager + 60) != 0)
            StopDownload(manager, ((int*)*(int*)((byte*)manager + 52))[2]);
    }

    /// <summary>
    /// Stops one download: its node leaves the list, then the action statuses follow.
    /// </summary>
    internal static void StopDownload(CRadioRipManager* manager, int id)
    {
        int* list = (int*)((byte*)manager + 48);
        for (int* node = (int*)list[1]; node != null; node = (int*)node[0])
        {
            if (node[2] != id)
                continue;
            if (node[1] != 0) *(int*)node[1] = node[0]; else list[1] = node[0];
            if (node[0] != 0) ((int*)node[0])[1] = node[1]; else list[2] = node[1];
            list[3]--;
            delete(node, 12);
            break;
        }
        UpdateActionStatuses(manager);
    }

    internal static void RemoveAll(hc* map) => RemoveAllAssoc(map);

    internal static void StartReporter(CReporter* reporter) => *(int*)((byte*)reporter + 84) = 1;

    internal static void StopReporter(CReporter* reporter) => *(int*)((byte*)reporter + 84) = 0;

    /// <summary>
    /// Restarts the observer: its event is made on first use, reset, then signaled.
    /// </summary>
    internal static void RestartObserver(CObserver* observer)
    {
        int* handle = (int*)((byte*)observer + 228);
        if (*handle == 0)
            *handle = CreateEventW(false);
        ResetEvent(*handle);
        SetEvent(*handle);
        (*(int*)((byte*)observer + 232))++;
    }

    internal static void StopObserver(CObserver* observer) => ResetEvent(*(int*)((byte*)observer + 228));

    internal static void eli() => pendingCutStatistics++;

    internal static void elh()
    {
        uploadedCutStatistics += pendingCutStatistics;
        pendingCutStatistics = 0;
    }

    internal static void SetDecoderDevice(CDecoderManager* decoder, int device) => *(int*)decoder = device;

    internal static void PauseDecoder(CDecoderManager* decoder, bool pause) => *(int*)((byte*)decoder + 4) = pause ? 1 : 0;

    internal static void PlayDecoderBuffer(CDecoderManager* decoder, MP3_BUFFER* buffer) => (*(int*)((byte*)decoder + 8))++;

    internal static void StopDecoder(CDecoderManager* decoder) => *(int*)((byte*)decoder + 8) = 0;
}
