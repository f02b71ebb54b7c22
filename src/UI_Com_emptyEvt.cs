/*
 * Turns input on the empty battle background into camera zoom and map or NPC hits. On desktop, a
 * drag zooms by its vertical movement once the pointer has travelled more than 154 px since the
 * last press. On Android, iPhone and OSX players, Update zooms from the change in distance between
 * two touches. A single press is sent to the battle UI as a hit, and a release goes to the
 * player's mouseUp. Any press or release ends the pinch.
 */
using UnityEngine;

public class UI_Com_emptyEvt : MonoBehaviour {

    public enum fingerState
    {
        FS_NORMAL,
        FS_BLOW_UP,
        FS_REDUCE
    };

    /// <summary>
    /// Set in Update from the pinch direction: FS_REDUCE when the fingers spread, FS_BLOW_UP when
    /// they close, and FS_NORMAL when the distance is unchanged.
    /// </summary>
    fingerState curState;
    float lastSpace;
    float spaceDist;
    /// <summary>
    /// Pointer travel since the last press. Drag zoom waits until this exceeds 154, so a short
    /// tap-drag does not move the camera.
    /// </summary>
    float moveDist;
    bool onMulTouch;

    void OnDrag(Vector2 delta)
    {
        // The three listed platforms use the pinch path in Update instead.
        if (Application.platform != RuntimePlatform.Android 
            && Application.platform != RuntimePlatform.IPhonePlayer
            && Application.platform != RuntimePlatform.OSXPlayer)
        {
            moveDist += delta.magnitude;
            if (moveDist > 154f)
            {
                // Example: a drag frame with delta.y = 20 calls addCamDist(-2).
                cameraControl.inst.addCamDist(0.1f * -delta.y);
            }
        }
    }
    
    public void updateFinger()
    {
        
    }
    
    void Update()
    {
        if (Application.platform == RuntimePlatform.Android
            || Application.platform == RuntimePlatform.IPhonePlayer
            || Application.platform == RuntimePlatform.OSXPlayer)
        {
            if (Input.touchCount > 1)
            {
                Vector2 pos0 = Input.GetTouch(0).position;
                Vector2 pos1 = Input.GetTouch(1).position;

                Vector2 posDel = pos0 - pos1;
                float space = posDel.magnitude;
                // Two touches at almost the same spot reset the pinch and stop this frame.
                if (space < 0.00001f) // 防止拖动结束时出现抖动现象(收到camera caculate的控制:camChange不变化时camera也强制不变化)
                {
                    curState = fingerState.FS_NORMAL;
                    spaceDist = 0.0f;
                    lastSpace = 0.0f;
                    onMulTouch = false;
                    return;
                }

                // On the first pinch frame, lastSpace is seeded with the current spacing, so
                // spaceDist starts at 0 and the camera does not jump.
                if (!onMulTouch)
                {
                    spaceDist = 0f;
                    lastSpace = space;
                    onMulTouch = true;
                }

                if (space > lastSpace)
                {
                    curState = fingerState.FS_REDUCE;
                }
                else if (space < lastSpace)
                {
                    curState = fingerState.FS_BLOW_UP;
                }
                else
                {
                    curState = fingerState.FS_NORMAL;
                }
                // Example: fingers moving from 200 to 230 px apart give spaceDist 30, FS_REDUCE,
                // and addCamDist(-3).
                spaceDist = space - lastSpace;
                lastSpace = space;
                moveDist += Mathf.Abs(spaceDist);

                if (curState != fingerState.FS_NORMAL)
                {
                    cameraControl.inst.addCamDist(0.1f * -spaceDist);
                }             
            }
        }
    }

    void OnPress(bool isPressed)
    {
        // Clearing this makes the next two-finger frame reseed lastSpace.
        onMulTouch = false;
        if (isPressed)
        {
            if (Application.platform == RuntimePlatform.Android
            || Application.platform == RuntimePlatform.IPhonePlayer
            || Application.platform == RuntimePlatform.OSXPlayer)
            {
                // A press with a second finger already down is left to the pinch code and is not
                // sent as a hit.
                if (Input.touchCount > 1)
                {
                    return;
                }
            }
            GameObject alertObj;
            Vector3 mousePos = xdBaseRoleLogic.playerMainPlayer.mouseDown(out alertObj);
            // mouseDown reports the hit object through alertObj. A non-null object is sent as an
            // NPC hit and otherwise the press is a map hit, along with the returned position.
            xdBattleUIMgr.inst.callbackUiOp((alertObj != null) ? 
                xdBattleUIMgr.enuUiOpIn.uiopHitNPC : xdBattleUIMgr.enuUiOpIn.uiopHitMap, 
                mousePos);
            // Each press restarts the 154 px drag threshold.
            moveDist = 0f;
        }
        else
        {
            xdBaseRoleLogic.playerMainPlayer.mouseUp();
        }
    }
}
