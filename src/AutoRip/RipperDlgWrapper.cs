/*
 * Holds a native rip page pointer so the host can receive it as an unmanaged dialog wrapper.
 */
namespace AutoRip
{
    class RipperDlgWrapper : ManagedInterfaces.IUnmanagedDialogWrapper
    {
        unsafe private CRipPage* m_pRipperDlg;

        unsafe public RipperDlgWrapper(CRipPage* pRipperDlg) { m_pRipperDlg = pRipperDlg; }
    }
}
