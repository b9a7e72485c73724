/*
 * Holds a native job section manager pointer behind the job-limit wrapper interface. Dispose
 * leaves that native manager untouched.
 */
using System;

public class JobManagerWrapper : JobLimit.IJobManagerWrapper, IDisposable
{
	protected unsafe IJobSectionManager* m_pManager;
	
	public unsafe JobManagerWrapper(IJobSectionManager* pManager) { m_pManager = pManager; }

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
