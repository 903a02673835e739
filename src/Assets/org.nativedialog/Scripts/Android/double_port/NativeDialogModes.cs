/*
 * Defines two dialog modes with explicit integer values zero and one.
 */
using UnityEngine;

namespace NativeDialogModes {
    public enum eModes {
        WEBVIEW_DIALOG_MODE = 0x0000,
        FAST_APP_SWITCH_SHARE_DIALOG = 0x0001
    }

}
