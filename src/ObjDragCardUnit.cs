/*
 * Drags a card's view child with the pointer, shrinking it with distance from the press point and
 * reporting when it crosses a fixed card area. After release, the view stays where it was dropped,
 * then snaps back after 1.5 seconds unless a click or DoFadeZero stops that. The card's Button is
 * disabled during a drag so releasing does not count as a click.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using TMPro;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class ObjDragCardUnit : ObjDrag
{
    private RectTransform tfView;
    public Button m_btn;

    public Action<bool> OnDragAreaUpdate;

    private GameObject lastDragPointObj = null;
    private CanvasGroup cg;

    private void Awake()
    {
        tfView = transform.Find("tfView").GetComponent<RectTransform>();
        cg = tfView.GetComponent<CanvasGroup>();
        m_btn = transform.GetComponent<Button>();
    }

    private void Start()
    {
    }

    private void OnEnable()
    {
        lastDragPointObj = null;
        cg.alpha = 1;
        if (m_btn != null)
        {
            m_btn.onClick.AddListener(OnBtnClick);
        }
    }

    private void OnDisable()
    {
        if (m_btn != null)
        {
            m_btn.onClick.RemoveListener(OnBtnClick);
        }
    }

    private Vector3 startScale = Vector3.zero;
    private Vector3 startPos = Vector3.zero;

    /// <summary>
    /// Each drag starts as inside, so the first report comes when the card leaves the area.
    /// </summary>
    bool isLastInCardsArea = true;  // 上一帧是否在出牌区域
    // 开始拖拽
    public override void OnBeginDrag(PointerEventData eventData)
    {
        isLastInCardsArea = true;

        lastDragPointObj = null;
        startScale = tfView.localScale;
        startPos = Vector3.zero;
        BeginDrag?.Invoke(eventData);
        if (m_btn != null)
        {
            m_btn.interactable = false;
        }
    }

    void OnBtnClick()
    {
        StopAllCoroutines();
    }

    // 拖拽结束
    public override void OnEndDrag(PointerEventData eventData)
    {
        tfView.localScale = startScale;
        EndDrag?.Invoke(eventData);
        lastDragPointObj = null;
        // Started by name so DoFadeZero can stop it with StopCoroutine by name.
        StartCoroutine("AutoBack");
        if (m_btn != null)
        {
            m_btn.interactable = true;
        }
    }

    //拖拽中
    public override void OnDrag(PointerEventData eventData)
    {
        // Cancels a pending AutoBack from the previous release.
        StopAllCoroutines();

        tfView.position = eventData.position;
        var len = Vector2.Distance(eventData.pressPosition, eventData.position);
        if (len > 200)
        {
            len = 200;
        }
        // 距离越远越小
        var rate = (400 - len) / 400;
        // Distance capped at 200 gives a rate from 1 down to 0.5; for example, 100 gives 0.75. At
        // the cap the rate is not above 0.501, so the last scale is kept.
        if (rate > 0.501f)
        {
            var newScaleX = startScale.x * rate;
            var newScaleY = startScale.y * rate;
            tfView.localScale = new Vector3(newScaleX, newScaleY, startScale.z);
        }

        // 檢查碰撞

        var tfParent = this.transform;
        var parentPos = tfParent.localPosition;
        var myPos = tfView.localPosition;

        // The card position in the parent's space is this object's local position plus the view's
        // local offset.
        var currX = parentPos.x + myPos.x;
        var currY = parentPos.y + myPos.y;
        var isInArea = false;

        // Inside means Y below 125 and X between -540 and 540; only a change from the previous
        // drag event is reported.
        if (currY < 125 && -540 < currX && currX < 540)   // 現在向上拉取牌
        {
            isInArea = true;
        }
        if (isLastInCardsArea == isInArea)
        {
            return;
        }
        isLastInCardsArea = isInArea;
        OnDragAreaUpdate?.Invoke(isInArea);
    }

    public void DoFadeZero(float _duration)
    {
        StopCoroutine("AutoBack");
        cg.enabled = true;
        cg.DOFade(0, _duration);
    }

    IEnumerator AutoBack()
    {
        yield return new WaitForSeconds(1.5f);
        tfView.localPosition = startPos;
    }
}
