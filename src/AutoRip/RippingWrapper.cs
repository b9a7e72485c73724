/*
 * Drives the ripping of one item. The constructor takes the stream's SID as the UID. StartManual,
 * StartAutomatic and StartPlayOnly each set the shared CLocalRipMode, convert the stream item into
 * server info and start a ripper with a rip type and UI flags. Each keeps the resulting ripper
 * pointer, which ResetRequestNumber uses later. The helpers translate managed track-end events and
 * attach recording-job comments to server info.
 */
using System;
using TormeraComponents;
using System.Runtime.ExceptionServices;
using SelenaBlock;

namespace AutoRip
{
	public partial class RippingWrapper : IRippingWrapper, IDisposable
	{
		protected unsafe ITormeraManager* m_pTormeraManager;
		protected unsafe IRippingThreadContext* m_rippingThreadContext;
		protected unsafe CRipperBase* m_pRipper;
		protected unsafe CWishlist4Ripper* m_pWishlist4Ripper;
		protected IRTRippingItem m_rippingItem;
		protected IRadioBussinessLogic m_bsLogic;
		protected unsafe CServerInfo* m_pInfo;
		protected string m_strUID;

		public unsafe RippingWrapper(IRTRippingItem rippingitem, IRippingThreadContext* rippingThreadContext, IRadioBussinessLogic bsLogic, Wishlist.IWishFulfillingBusinessLogic wblog, ITormeraManager* tormeraManager)
		{
			m_pRipper = null;
			m_pTormeraManager = tormeraManager;
			m_rippingThreadContext = rippingThreadContext;
			m_bsLogic = bsLogic;
			m_rippingItem = rippingitem;

			// The item's StreamItem must be non-null here, because its SID becomes StreamUID.
			m_strUID = m_rippingItem.StreamItem.SID;
		}
		
		unsafe public virtual void StartManual(bool countinous)
		{
            bool bAudioYes = true;
            eEnumRipMode enumMode = eEnumRipMode.eEnumRipModeManual;
            // The rip mode is a process-wide singleton value. It is set before Start so that the
            // ripper started next sees it.
            CLocalRipMode.GetInstance().RipMode = (uint)enumMode;

            CServerInfo* p = this.RTStreamItemToServerInfo(this.m_rippingItem.StreamItem);
            // countinous == true selects UIWorking and false selects NoUI; both use the PlayAndCut
            // type.
            if(countinous == bAudioYes) {
                m_pRipper = Start(Module1.MakeRipMode((byte)eEnumRipType.eEnumRipTypePlayAndCut, eEnumRipFlags.eEnumRipFlagsUIWorking),p,(void*)0);
            }
            else {
                m_pRipper = Start(Module1.MakeRipMode((byte)eEnumRipType.eEnumRipTypePlayAndCut, eEnumRipFlags.eEnumRipFlagsNoUI),p,(void*)0);
            }
		}
		
		unsafe public virtual void StartAutomatic()
		{
            eEnumRipMode enumMode = eEnumRipMode.eEnumRipModeAuto;
            CLocalRipMode.GetInstance().RipMode = (uint)enumMode;

            CServerInfo* p = this.RTStreamItemToServerInfo(this.m_rippingItem.StreamItem);
            // Automatic ripping always uses PlayAndCut with NoUI under the auto rip mode.
            m_pRipper = Start( Module1.MakeRipMode((byte)eEnumRipType.eEnumRipTypePlayAndCut, eEnumRipFlags.eEnumRipFlagsNoUI),p, (void*)0);
		}

        unsafe public virtual void StartPlayOnly()
        {
            eEnumRipMode enumMode = eEnumRipMode.eEnumRipModeManual;
            CLocalRipMode.GetInstance().RipMode = (uint)enumMode;

            CServerInfo* p = this.RTStreamItemToServerInfo(this.m_rippingItem.StreamItem);
            // Play-only uses the manual rip mode but the PlayOnly type with NoUI.
            m_pRipper = Start(Module1.MakeRipMode((byte)eEnumRipType.eEnumRipTypePlayOnly, eEnumRipFlags.eEnumRipFlagsNoUI), p, (void*)0);
        }

		public virtual string StreamUID
		{ 
			get {return m_strUID;} 
		}

		/// <summary>
		/// Uses m_pRipper, which stays null until one of the Start methods has run.
		/// </summary>
		unsafe public virtual void ResetRequestNumber() {Module1.ResetRequestNumber(m_pRipper); }

		#region Helpers
		unsafe static protected void ManagedEndEvent_to_UnmanagedEndEvent(ManagedTrackEndBase_Event e, BroadcastTrackEndEvent* pOut)
		{
			pOut->silenceDetection = e.silenceDetection;

			pOut->fingerprintCutting = e.fingerprintCutting;

			ManagedBaseEvent_to_UnmanagedBaseEvent(e, (BroadcastTrackEvent_Base*)pOut);

            // The comparison ignores case, so "fine" gives 0 and "THROWAWAY" gives 1. Any other
            // status string leaves pOut->status as it was.
            if (String.Compare(e.status, "Fine", true) == 0)
                pOut->status = 0;
            else if (String.Compare(e.status, "ThrowAway", true) == 0)
                pOut->status = 1;
		}

		unsafe protected CServerInfo* RTStreamItemToServerInfo(IRTStreamItem streamItem, ATL.af* recordingJobComment)
		{
			// Builds server info through the one-argument overload, then attaches the
			// recording-job comment to it.
			CServerInfo* p = RTStreamItemToServerInfo(streamItem);
			Module1.PreserveRecordingJobComment(p, recordingJobComment);
            return p;
		}
		#endregion

        #region IDisposable Members
        /// <summary>
        /// The attribute lets the catch block see corrupted-state exceptions. Disposing only drops
        /// the logic reference; the native pointers are left untouched.
        /// </summary>
        [HandleProcessCorruptedStateExceptions] 
        unsafe protected virtual void Dispose(bool disposing)
		{
			if (disposing)
			{
                try
                {
                    m_bsLogic = null;
                }
                catch ( Exception ex)
                {
                    Console.Write("\nThrown exception in dipsose method: RippingWrapper class.\n");
                    Console.Write("\nException is: " + ex.Message.ToString() + "\n");
                    Console.Write("\nCallstack is: " + ex.StackTrace.ToString() + "\n");
                }
			}
		}
		public void Dispose()
		{
			Dispose(true);
            GC.SuppressFinalize(this);
		}

        #endregion
	}
}
