/*
 * Bridges the host's radio business logic and the native ripping objects: the rip page, the radio
 * rip manager, the reporter, the observer and the ripping thread context. The constructor
 * allocates each native object and stores handles inside it at fixed byte offsets. These handles
 * point back to this bridge, the data model, a context config and the host logic. The constructor
 * then registers the bridge with the host logic and installs a RipManagerWrapper over the ripping
 * context. Host lifecycle calls start the reporter, and on closing they stop all ripping before
 * stopping the reporter. Most of the social-radio callbacks are plain forwards to the host logic
 * after a debug check that it is set. Wish hunting is ended through StopWishHunting, which also
 * resets the session ID.
 */
using System;
using System.Diagnostics;
using TormeraComponents;




namespace AutoRip
{
    unsafe public class RadioBussinessLogic : IManagedRadioBussinessLogic, IWishlistChangedListener
    {
        private IRadioDataModel _dataModel;
        private ManagedInterfaces.IFeaturesValidator featuresValidator;
        private PostProcessing.IPostProcessing postProcessing;
        private IRadioBussinessLogic _bsLogic;
        private ManagedInterfaces.ITormeraInterfaces _tormeraInterfaces;
        private Action _notificationOnWishHuntingStopped;
        private ITormeraManager* pTormeraManager;
        private CRipPage* m_pRipperDlg;
        private CRippingThreadContextImpl* pRipContext;
        private AutoRipJobLimitListener* pJobLimitListener;
        private CReporter* pReporter;
        private CObserver* pObserver;
        private CRTClientReporterObserverConfigurator* pClientReporterObsCfg;
        private IObserverListener* pObserverListener;
        private CRadioRipManager* m_pSocialRadioRipManager;
        /// <summary>
        /// Session ID passed to CurrentWishingSessionNotifier. StopWishHunting sets it back to 0,
        /// so downloads reported after that are reported under session 0.
        /// </summary>
        private int wishHuntingSessionID;

        /// <summary>
        /// Makes the native parts, each holding its gcroot handles, and hands this bridge and a rip
        /// manager over the ripping thread context to the host's radio logic.
        /// </summary>
        public RadioBussinessLogic(ManagedInterfaces.ITormeraInterfaces tormeraInterfaces)
        {
            _tormeraInterfaces = tormeraInterfaces;
            _bsLogic = tormeraInterfaces.getRadioBussinessLogic();
            _dataModel = _bsLogic.DataModel;
            featuresValidator = tormeraInterfaces.getFeaturesValidator();

            m_pRipperDlg = (CRipPage*)Module1.@new((uint)sizeof(CRipPage));
            // The bridge and data-model handles are stored at byte offsets 592 and 596 inside the
            // native rip page, and SetBridge and SetDataModel point them at this object and at
            // _dataModel.
            Module1.SetBridge(Module1.AllocBridgeHandle((BridgeRoot*)((IntPtr)m_pRipperDlg + 592)), this);
            Module1.SetDataModel(Module1.AllocDataModelHandle((DataModelRoot*)((IntPtr)m_pRipperDlg + 596)), _dataModel);

            m_pSocialRadioRipManager = (CRadioRipManager*)Module1.@new((uint)sizeof(CRadioRipManager));
            Module1.SetBridge(Module1.AllocBridgeHandle((BridgeRoot*)((IntPtr)m_pSocialRadioRipManager + 4)), this);
            // Two action handles at offsets 40 and 44 of the rip manager are allocated before
            // RegisterActions is called on that manager.
            Module1.AllocActionHandle((ActionRoot*)((IntPtr)m_pSocialRadioRipManager + 40));
            Module1.AllocActionHandle((ActionRoot*)((IntPtr)m_pSocialRadioRipManager + 44));
            Module1.RegisterActions(m_pSocialRadioRipManager);

            pReporter = (CReporter*)Module1.@new((uint)sizeof(CReporter));
            pObserver = (CObserver*)Module1.@new((uint)sizeof(CObserver));

            pRipContext = (CRippingThreadContextImpl*)Module1.@new((uint)sizeof(CRippingThreadContextImpl));
            // The context gets a new RippingContextConfig. Its properties read the current native
            // config on every access, so the context does not hold a snapshot.
            Module1.SetContextConfig(Module1.AllocContextConfigHandle((ContextConfigRoot*)((IntPtr)pRipContext + 4)), new RippingContextConfig());
            Module1.SetBusinessLogic(Module1.AllocBusinessLogicHandle((RadioLogicRoot*)((IntPtr)pRipContext + 8)), _bsLogic);

            // Registering as ManagedRadioBussinessLogic is what lets AutoRipTormeraComponent's
            // start and stop hooks reach OnTormeraIsOperational and OnTormeraIsClosing.
            _bsLogic.ManagedRadioBussinessLogic = this;
            // The wish-fulfilling logic is passed as null, so every RippingWrapper this manager
            // creates receives null for it.
            _bsLogic.RipManagerWrapper = new RipManagerWrapper(pTormeraManager, (IRippingThreadContext*)pRipContext, _bsLogic, null);
        }

        public CRipPage* GetRipPage() { return m_pRipperDlg; }
        /// <summary>
        /// The reporter starts once the host is operational.
        /// </summary>
        public virtual void OnTormeraIsOperational() { StartReporter(); }
        /// <summary>
        /// Ripping, wish hunting and playback are all stopped before the reporter stops.
        /// </summary>
        public virtual void OnTormeraIsClosing() { StopAllRipping(); StopReporter(); }
        public virtual void StopAllRipping()
        {
            // Order: the social radio rip manager, then the host's own ripping, then wish hunting
            // (which stops the observer), then rip-page playback.
            Module1.StopRadioRipManager(m_pSocialRadioRipManager);
            Debug.Assert(_bsLogic != null);
            _bsLogic.StopAllRipping();
            StopWishHunting();
            Module1.RipPageStopPlayback(GetRipPage());
        }
        public virtual void StopCurrentJob() { _bsLogic.StopAutomatic(); _bsLogic.StopManual(); }
        public virtual void OnLicenseChanged() 
        {
            // If the feature checked here is not allowed (queried with false as the second
            // argument), the reporter and all ripping stop. Social-radio visibility and the
            // ripping limits are refreshed in every case.
            if (!featuresValidator.isFeatureAllowed(ManagedInterfaces.EnumTormeraFeatures.eEnumTormeraFeatureWS, false))
            {
                StopReporter();
				StopAllRipping();
                
            }

            _bsLogic.DataModel.IsSocialRadiosVisible = featuresValidator.isFeatureVisible(ManagedInterfaces.EnumTormeraFeatures.eEnumTormeraFeatureRadioBrowser);

            _bsLogic.UpdateRippingLimits();
        }

        public virtual ManagedInterfaces.IUnmanagedDialogWrapper getRipperDlgWrapper()
        {
            return new RipperDlgWrapper(m_pRipperDlg);
        }

        public virtual bool StartSocialRadios()
        {
            return Module1.StartRadioRipManager(m_pSocialRadioRipManager);
        }
        public virtual void StopSocialRadios()
        {
            Module1.StopRadioRipManager(m_pSocialRadioRipManager);
        }

        public virtual void StopStreamWishHunting(string streamUID)
        {
            _bsLogic.StopStreamWishHunting(streamUID);
        }
        public virtual void OnPlayPause(bool bPause) { Module1.RipPageSetPaused(GetRipPage(), bPause); }

        public virtual int GetRadioRipCount() { return Module1.GetDownloadCount(m_pSocialRadioRipManager); }

        /// <summary>
        /// If the rip page has a window, the buffer pointer is posted as WPARAM and this method
        /// does not free it. Only when there is no window is a non-null buffer destroyed and its 40
        /// bytes deleted here.
        /// </summary>
        public virtual void PlayMp3Buffer(System.IntPtr mp3Buffer)
        {
            MP3_BUFFER* pMp3Buffer = (MP3_BUFFER*)mp3Buffer.ToPointer();
            
            if (GetRipPage()->GetSafeHwnd() != null)
            {
                
                Module1.PostMessageW(GetRipPage()->m_hWnd,
                    Module1.WM_PLAY_MP3_BUFFER,
                    pMp3Buffer,              //WPARAM
                    0);                      //LPARAM
            }
            else if (pMp3Buffer != null)
            {
                Module1.DestroyMp3Buffer(pMp3Buffer);
                Module1.delete(pMp3Buffer, 40u);
                pMp3Buffer = null;
            }
        }

        public virtual void IncrementDownloadKBForWishlimitJob(int kb)
        {
            // Adds the kilobytes to the session in wishHuntingSessionID, which is 0 after
            // StopWishHunting.
            CurrentWishingSessionNotifier.downloadedKB(this.wishHuntingSessionID, kb);
        }
        /// <summary>
        /// Both reporter calls do nothing when the native reporter pointer is null.
        /// </summary>
        public virtual void StartReporter() { if (pReporter != null) Module1.StartReporter(pReporter); }
        public virtual void StopReporter() { if (pReporter != null) Module1.StopReporter(pReporter); }
        
        public virtual void UploadCutStatistics() { Module1.eli(); Module1.elh(); }

        /// <summary>
        /// Each bound is cast to uint, so a negative value wraps: -1 becomes 4294967295. The AAC
        /// flag is written only when it differs from the observer's current setting. The observer
        /// is restarted only if it is already running (bEnableObserver is true), so a stopped
        /// observer stays stopped.
        /// </summary>
        public virtual void UpdateWishObserverBitrates(int    mp3MinBitrate, int    mp3MaxBitrate,
                                                            int    aacMinBitrate, int    aacMaxBitrate, bool enableAac)
        {
            bool bEnableObserver = true;
            if (pObserver != null)
            {
                Module1.SetMp3MinBitrate(pObserver, (uint)mp3MinBitrate);
                Module1.SetMp3MaxBitrate(pObserver, (uint)mp3MaxBitrate);
                Module1.SetAacMinBitrate(pObserver, (uint)aacMinBitrate);
                Module1.SetAacMaxBitrate(pObserver, (uint)aacMaxBitrate);
                if( Module1.IsAacEnabled(pObserver) != enableAac )
                    Module1.SetAacEnabled(pObserver, enableAac);
                if( Module1.IsObserverRunning(pObserver) == bEnableObserver )
                    Module1.RestartObserver(pObserver);
            }
        }

        /// <summary>
        /// These three methods only set or read the host logic's CriticalOperationState.
        /// </summary>
        public virtual void InitCO() { _bsLogic.CriticalOperationState = true; }
	    public virtual void EndCO() { _bsLogic.CriticalOperationState = false; }
	    public virtual bool IsCOInit() { return _bsLogic.CriticalOperationState; }

	    public virtual bool IsCriticalOperationActive()
	    {
		    // The non-short-circuit | evaluates both sides. The result is true if the host reports
		    // a critical operation or if one or more radio downloads are counted.
		    return _bsLogic.IsCriticalOperationActive() | Module1.GetDownloadCount(m_pSocialRadioRipManager) > 0;
	    }

        //social radio
        public virtual void OnSocialRadionInternetMediaChangeState(bool bStarted)
        {
            Debug.Assert(_bsLogic != null);
            // The checkbox is set only when media has started and social radios are available;
            // otherwise it is cleared.
            bool state = bStarted && Module1.AreSocialRadiosAvailable();
            _dataModel.IsSocialRadiosChecked = state;            
        }
        public virtual void OnSocialRadioUpdateFinished()
        {
            Debug.Assert(_bsLogic != null);
            _bsLogic.OnSocialRadioUpdateFinished();
        }
        public virtual void OnSocialRadioDownloadedBytes(long bytes)
        {
            Debug.Assert(_bsLogic != null);
            _bsLogic.OnSocialRadioDownloadedBytes(bytes);
        }
        public virtual void OnSocialRadioTrackEnded(ISocialRadioTrack track)
        {
            Debug.Assert(_bsLogic != null);
            _bsLogic.OnSocialRadioTrackEnded(track);   
        }
        public virtual void OnSocialRadioTrackStarted(ISocialRadioTrack track)
        {
            Debug.Assert(_bsLogic != null);
            _bsLogic.OnSocialRadioTrackStarted(track);
        }
        public virtual void OnSocialRadioTrackDownloadedSizeChanged(ISocialRadioTrack track)
        {
            Debug.Assert(_bsLogic != null);
            _bsLogic.OnSocialRadioTrackDownloadedSizeChanged(track);
        }
        /// <summary>
        /// Action statuses are updated first, and then the checked state is derived again from
        /// whether internet media is running on the rip manager.
        /// </summary>
        public virtual void OnSocialRadiosAutoDownloadChanged() { Module1.UpdateActionStatuses(m_pSocialRadioRipManager); OnSocialRadionInternetMediaChangeState(Module1.IsInternetMediaStarted(m_pSocialRadioRipManager)); }
        public virtual void StopSocialRadioTrack(int downalodID) { Module1.StopDownload(m_pSocialRadioRipManager, downalodID); }
		public virtual void AddManualStationLocaly(ManualAddedStation st)
		{
			Debug.Assert(_bsLogic != null);

			_bsLogic.AddManualFavoriteStation(st);
		}

        public CReporter* getWishReporter() { return pReporter; }
		public CObserver* getWishObserver() { return pObserver; }

		/// <summary>
		/// The wishlist listener is removed first so that no wishlist changes arrive during
		/// shutdown. The observer is stopped only if it exists and is running. The host is then
		/// told to stop hunting, the notifier receives the current session ID, and the ID is reset
		/// to 0.
		/// </summary>
		public void StopWishHunting() 
		{ 
			CurrentWishlistChangesNotifier.Instance.removeWishlistChangesListener(this);
			
			if (pObserver!=null && Module1.IsObserverRunning(pObserver)==true)
            {
                 Module1.StopObserver(pObserver);
            } 
					
			_bsLogic.stopWishHunting();
			CurrentWishingSessionNotifier.wishHuntingStopped(wishHuntingSessionID);
			wishHuntingSessionID = 0;
		}
    }
}
