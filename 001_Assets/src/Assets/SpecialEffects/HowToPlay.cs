/*
 * Shows pages as shared materials: each tap advances one page, wrapping from the last to the
 * first, and Start resets to page 0.
 */
using System;
using UnityEngine;

[Serializable]
public class HowToPlay : MonoBehaviour
{
    public Material[] pages;
    public virtual void Start()
    {
        this.SetCurrentPage(0);
    }
    public virtual void OnTap()
    {
        int nextPage = (this.curPage + 1) % this.pages.Length;
        this.SetCurrentPage(nextPage);
    }
    public virtual void SetCurrentPage(int page)
    {
        this.curPage = page;
        base.renderer.sharedMaterial = this.pages[page];
    }
    private int curPage;
}
