/*
 * Shows NGUI labels at the on-screen point of a world-space target, in three ways. SetLabelTarget
 * sets the child label's text and places the child over the target. It then restarts a 1.5 s
 * rising TweenPosition whose finish runs imFinish, which hides the parent and resets positions.
 * SetLabelTargetGold places this transform once. SetLabelTargetTest sets bChk so that Update keeps
 * this transform over the target each frame and hides it when the target leaves the view. The
 * cameras, target and mTrans are shared by these paths.
 */
using UnityEngine;

public class FloatingText : MonoBehaviour
{
    public Vector3 _pos;
    public Camera guiCamera;
    public Camera worldCamera;
    public Transform target;

    public Transform mTrans;

    private bool bChk = false;

    void LateUpdate()
    {}

    void Start()
    {
        if (guiCamera == null)
            guiCamera = NGUITools.FindCameraForLayer(gameObject.layer);
    }

    /// <summary>
    /// 웨이브 시간 확장 컨탠츠에서 사용
    /// </summary>
    /// <param name="target"></param>
    public void SetLabelTarget(Transform target, int gold = 0, string strgold = null)
    {
        this.target = target;
        // A gold of 0 shows strgold as given; otherwise the amount gets a plus sign, so 50 becomes
        // "+50".
        if (gold == 0)
        {
            transform.GetChild(0).GetComponent<UILabel>().text = strgold;
        }
        else
        {
            transform.GetChild(0).GetComponent<UILabel>().text = string.Format("+{0}", gold);
        }

        if (worldCamera == null)
            worldCamera = NGUITools.FindCameraForLayer(this.target.gameObject.layer);

        // Maps the point from world to viewport through the world camera, then to GUI world space
        // through guiCamera. This relies on guiCamera being set in the inspector or by Start.
        _pos = worldCamera.WorldToViewportPoint(this.target.position);
        _pos = guiCamera.ViewportToWorldPoint(_pos);
        _pos = transform.GetChild(0).parent.InverseTransformPoint(_pos);
        // Clearing z keeps the label on the UI plane.
        _pos.z = 0f;

        // The child holds the projected offset, while the tween moves this object from local zero
        // to 100 units up.
        transform.GetChild(0).localPosition = _pos;

        TweenPosition tp = transform.GetComponent<TweenPosition>();
        if (tp == null)
        {
            tp = gameObject.AddComponent<TweenPosition>();
            tp.duration = 1.5f;
            tp.to = Vector3.up * 100;
            tp.from = Vector3.zero;
            tp.eventReceiver = gameObject;
            tp.callWhenFinished = "imFinish";
            tp.PlayForward();
        }
        else
        {
            // Any existing tween is replaced, so each call restarts the rise from zero with fresh
            // settings.
            Destroy(tp);
            tp = gameObject.AddComponent<TweenPosition>();
            tp.duration = 1.5f;
            tp.to = Vector3.up * 100;
            tp.from = Vector3.zero;
            tp.eventReceiver = gameObject;
            tp.callWhenFinished = "imFinish";
            tp.PlayForward();
        }
    }

    /// <summary>
    /// GoldManager에서 사용
    /// </summary>
    /// <param name="thisTarget"></param>
    public void SetLabelTargetGold(Transform thisTarget)
    {
        if (worldCamera == null)
            worldCamera = NGUITools.FindCameraForLayer(thisTarget.gameObject.layer);

        mTrans = transform;
        target = thisTarget;
        // With bChk false, Update does nothing, so the label stays where this call put it.
        bChk = false;

        Vector3 pos = worldCamera.WorldToViewportPoint(thisTarget.position);
        pos = guiCamera.ViewportToWorldPoint(pos);
        pos = mTrans.parent.InverseTransformPoint(pos);
        pos.z = 0f;

        mTrans.localPosition = pos;
    }

    /// <summary>
    /// GoldManager에서 사용
    /// </summary>
    /// <param name="thisTarget"></param>
    public void SetLabelTargetTest(Transform thisTarget)
    {
        target = thisTarget;

        if (worldCamera == null)
            worldCamera = NGUITools.FindCameraForLayer(target.gameObject.layer);

        mTrans = transform;
        bChk = true;
        // Calling Update directly positions the label in this frame instead of waiting for the
        // next one.
        Update();
    }

    public void addTweenEvent(UITweener tw)
    {
        
        EventDelegate dele = new EventDelegate(gameObject.GetComponent<FloatingText>(), "imFinish");
        EventDelegate.Add(tw.onFinished, dele);
    }

    public void removeTweenEvent(UITweener tw)
    {
        EventDelegate dele = new EventDelegate(gameObject.GetComponent<FloatingText>(), "imFinish");
        // Removal builds an equal delegate for the same component and method, so it matches the
        // one addTweenEvent added.
        EventDelegate.Remove(tw.onFinished, dele);
    }


    /// <summary>
    /// 웨이브 시간 확장 컨탠츠에서 사용
    /// </summary>
    /// <param name="uitween"></param>
    private void imFinish(UITweener uitween)
    {
        // Resetting both positions means the next use starts from the origin.
        transform.parent.gameObject.SetActive(false);
        transform.GetChild(0).localPosition = Vector3.zero;
        transform.localPosition = Vector3.zero;
    }

    /// <summary>
    /// GoldManager에서 사용
    /// </summary>
    void Update()
    {
        if (!bChk)
            return;

        if (target && guiCamera != null)
        {
            Vector3 pos = worldCamera.WorldToViewportPoint(target.position);
            // A perspective camera also needs pos.z > 0, meaning the target is in front of it.
            // Viewport x and y must lie strictly between 0 and 1, so (1.2, 0.5, 10) counts as out
            // of view.
            bool iinView = (worldCamera.orthographic || pos.z > 0) && pos.x > 0 && pos.x < 1 && pos.y > 0 && pos.y < 1;

            if (iinView)
            {
                pos = guiCamera.ViewportToWorldPoint(pos);
                pos = mTrans.parent.InverseTransformPoint(pos);
                pos.z = 0f;
                mTrans.localPosition = pos;
            }
            else
            {
                // Tracking stops for good here; SetLabelTargetTest must be called again to resume.
                target = null;
                mTrans.gameObject.SetActive(false);
                bChk = false;
            }
        }
        else
        {
            // Runs when the target is gone or destroyed, or guiCamera is null.
            mTrans.gameObject.SetActive(false);
            bChk = false;
        }
    }


}
