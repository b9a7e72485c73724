/*
 * Factory for ripping wrappers. It keeps the native manager and ripping-context pointers together
 * with the radio and wish-fulfilling logic, and every wrapper it creates shares those four values.
 */
using System;
using SelenaBlock;
using Wishlist;
using ManagedInterfaces;
using TormeraComponents;
using AutoRip;

internal class RipManagerWrapper : IRipManagerWrapper, IDisposable
{
	protected unsafe ITormeraManager* m_pTormeraManager;
	protected unsafe IRippingThreadContext* m_rippingThreadContext;
	protected IRadioBussinessLogic _bsLogic;
	protected IWishFulfillingBusinessLogic _wfbl;
	
	public unsafe RipManagerWrapper(ITormeraManager* tormeraManager, IRippingThreadContext* ctx, IRadioBussinessLogic bsLogic, IWishFulfillingBusinessLogic wfbl)
	{
		m_pTormeraManager = tormeraManager;
		m_rippingThreadContext = ctx;
		_bsLogic = bsLogic;
		_wfbl = wfbl;
	}

	#region IRipManagerWrapper Members

	/// <summary>
	/// Each call builds a new RippingWrapper; nothing is cached. Arguments are passed to the
	/// constructor in its own order, with the manager pointer last.
	/// </summary>
	unsafe public virtual IRippingWrapper CreateRippingWrapper(IRTRippingItem itm)
	{
		return new RippingWrapper(itm, m_rippingThreadContext, _bsLogic, _wfbl, m_pTormeraManager);
	}

	#endregion

	#region IDisposable Members

    unsafe protected virtual void Dispose(bool disposing)
	{
	}
	public void Dispose()
	{
		Dispose(true);
		GC.SuppressFinalize(this);
	}

	#endregion
}
