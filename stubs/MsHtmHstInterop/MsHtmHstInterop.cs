// Stand-in for the MsHtmHstInterop interop assembly (no registry serves it): plain declarations of
// the types that DocHostUIHandlerImpl and CtrlBingMap use, without the COM identities of the real ones.
using System;

namespace MsHtmHstInterop {
    public struct tagMSG { }

    /// <summary>
    /// These structs are empty here, while the interop structs carry fields, such as the x and y of
    /// tagPOINT and the four edges of tagRECT.
    /// </summary>
    public struct tagPOINT { }

    public struct tagRECT { }

    public struct _DOCHOSTUIINFO { }

    public interface IDataObject { }

    public interface IDropTarget { }

    public interface IOleInPlaceActiveObject { }

    public interface IOleCommandTarget { }

    public interface IOleInPlaceFrame { }

    public interface IOleInPlaceUIWindow { }

    public interface ICustomDoc {
        void SetUIHandler(IDocHostUIHandler pUIHandler);
    }

    public interface IDocHostUIHandler {
        void ShowContextMenu(uint dwID, ref tagPOINT ppt, object pcmdtReserved, object pdispReserved);
        void GetHostInfo(ref _DOCHOSTUIINFO pInfo);
        void ShowUI(uint dwID, IOleInPlaceActiveObject pActiveObject, IOleCommandTarget pCommandTarget, IOleInPlaceFrame pFrame, IOleInPlaceUIWindow pDoc);
        void HideUI();
        void UpdateUI();
        void EnableModeless(int fEnable);
        void OnDocWindowActivate(int fActivate);
        void OnFrameWindowActivate(int fActivate);
        void ResizeBorder(ref tagRECT prcBorder, IOleInPlaceUIWindow pUIWindow, int fRameWindow);
        void TranslateAccelerator(ref tagMSG lpmsg, ref Guid pguidCmdGroup, uint nCmdID);
        void GetOptionKeyPath(out string pchKey, uint dw);
        void GetDropTarget(IDropTarget pDropTarget, out IDropTarget ppDropTarget);
        void GetExternal(out object ppDispatch);
        void TranslateUrl(uint dwTranslate, ref ushort pchURLIn, IntPtr ppchURLOut);
        void FilterDataObject(IDataObject pDO, out IDataObject ppDORet);
    }
}
