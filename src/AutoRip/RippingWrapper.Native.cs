using SelenaBlock;

namespace AutoRip
{
	public partial class RippingWrapper
	{
		/// <summary>
		/// Keeps the server info and has the ripping engine start a ripper for it.
		/// </summary>
		unsafe protected CRipperBase* Start(uint ripMode, CServerInfo* info, void* extra)
		{
			m_pInfo = info;
			return Module1.StartRipper(ripMode, info, m_rippingThreadContext);
		}

		/// <summary>
		/// A new server info whose UID is the stream item's SID.
		/// </summary>
		unsafe protected CServerInfo* RTStreamItemToServerInfo(IRTStreamItem streamItem)
		{
			CServerInfo* p = (CServerInfo*)Module1.@new((uint)sizeof(CServerInfo));
			Module1.SetCString((ATL.af*)p, streamItem.SID);
			return p;
		}

		/// <summary>
		/// Fills the base part as CopyTrackEventBase lays it out: five strings, the tags at 20 and
		/// the position at 32.
		/// </summary>
		unsafe static protected void ManagedBaseEvent_to_UnmanagedBaseEvent(ManagedTrackEndBase_Event e, BroadcastTrackEvent_Base* pOut)
		{
			byte* p = (byte*)pOut;
			Module1.SetCString((ATL.af*)p, e.streamUID);
			Module1.SetCString((ATL.af*)(p + 4), e.songId);
			Module1.SetCString((ATL.af*)(p + 8), e.quality);
			Module1.SetCString((ATL.af*)(p + 12), e.mirrorUrl);
			Module1.SetCString((ATL.af*)(p + 16), e.tagstring);
			Module1.SetCString((ATL.af*)(p + 20), e.artist);
			Module1.SetCString((ATL.af*)(p + 24), e.title);
			Module1.SetCString((ATL.af*)(p + 32), e.position.characteristicSequence);
			*(long*)(p + 40) = e.position.sequenceOffset;
			*(long*)(p + 48) = e.position.bytecount;
			*(long*)(p + 56) = e.position.bytecountLocal;
			*(long*)(p + 64) = e.position.time;
			*(int*)(p + 72) = e.position.pollutedPart;
			*(int*)(p + 76) = e.position.pollutedPartMs;
		}
	}
}
