/*
 * Implements IDocHostUIHandler for the map browser's document so that page script can reach a host
 * object. Most members do nothing, or just set their out parameter to null. GetExternal is the
 * member with behaviour: it returns the object passed to the constructor. CtrlBingMap installs an
 * instance through ICustomDoc.SetUIHandler after each document load, passing itself.
 */
using System;
using MsHtmHstInterop;

namespace PELDEBEX.Client.Map.VirtualEarth
{
    ///<summary>
    /// Implements the properties and methods to access the document host user interface.
    ///</summary>
    class DocHostUIHandlerImpl : IDocHostUIHandler
    {
        /// <summary>
        /// Set once at construction and handed out unchanged by GetExternal.
        /// </summary>
        private readonly Object m_externalObject;
        public DocHostUIHandlerImpl(Object pExternalObject)
        {
            m_externalObject = pExternalObject;
        }

        public void EnableModeless(int fEnable)
        {
            
        }

        public void GetOptionKeyPath(out String pchKey, uint dw)
        {
            // A null key path means no custom option key is supplied.
            pchKey = null;
        }

        public void TranslateAccelerator(ref tagMSG lpmsg, ref Guid pguidCmdGroup, uint nCmdID)
        {
            
        }

        public void FilterDataObject(IDataObject pDO, out IDataObject ppDORet)
        {
            ppDORet = null;
        }

        public void OnFrameWindowActivate(int fActivate)
        {
            
        }

        public void UpdateUI()
        {

        }

        public void ShowContextMenu(uint dwID, ref tagPOINT ppt, Object pcmdtReserved, Object pdispReserved)
        {
        }

        public void TranslateUrl(uint dwTranslate, ref ushort pchURLIn, IntPtr ppchURLOut)
        {
            
        }

        public void ShowUI(uint dwID, IOleInPlaceActiveObject pActiveObject, IOleCommandTarget pCommandTarget, IOleInPlaceFrame pFrame, IOleInPlaceUIWindow pDoc)
        {
            
        }

        /// <summary>
        /// The returned object is what page script sees as window.external. For CtrlBingMap it is
        /// the control itself, so calls such as ScriptDone from script land on the control.
        /// </summary>
        public void GetExternal(out Object ppDispatch)
        {
            ppDispatch = m_externalObject;
        }

        public void ResizeBorder(ref tagRECT prcBorder, IOleInPlaceUIWindow pUIWindow, Int32 fRameWindow)
        {
            
        }

        public void GetDropTarget(IDropTarget pDropTarget, out IDropTarget ppDropTarget)
        {
            // A null result means no replacement drop target is supplied.
            ppDropTarget = null;
        }

        public void GetHostInfo(ref _DOCHOSTUIINFO pInfo)
        {
            
        }

        public void HideUI()
        {
            
        }

        public void OnDocWindowActivate(int fActivate)
        {
            
        }
    }
}
