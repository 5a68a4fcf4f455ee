/*
 * Shows one page GameObject at a time from pages, stepping a current index that wraps at both
 * ends, and writes a one-based n/total label. Nothing here adds to pages or sets numberOfPages and
 * numberOfItems. Next and Previous index pages with currentPageIndex, so numberOfPages must not
 * exceed pages.Count.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;

/// <summary>
/// Responbible for pagination on the Apps and Gallery views
/// </summary>
public class PageController : MonoBehaviour
{
    // List of pages to page through
    protected List<Page> pages;
    public GameObject PagePrefab;
    public Text indexText;
    public int itemsPerPage;

    [HideInInspector]
    public int numberOfPages;

    [HideInInspector]
    public int currentPageIndex;

    [HideInInspector]
    public int numberOfItems;

    public GameObject appPagingControls;

    private GazeInputModule gazeModule;

    protected virtual void Awake()
    {
        pages = new List<Page>();
        currentPageIndex = 0;
        gazeModule = FindObjectOfType<GazeInputModule>();
    }

    /// <summary>
    /// Activates page 0 without deactivating other pages, and resets the index even when pages is
    /// empty.
    /// </summary>
    public virtual void SetFirstPage()
    {
        if (pages != null && pages.Count > 0)
            pages[0].gameObject.SetActive(true);

        currentPageIndex = 0;

        UpdateIndexText();
    }

    public virtual void HideAllItems()
    {
        foreach (Page p in pages)
        {
            p.gameObject.SetActive(false);
        }
    }

    public virtual void UpdateIndexText()
    {
        if (appPagingControls != null)
        {
            // Controls appear only with at least two pages and one item. The label is left as is
            // when numberOfPages is 0; index 2 of 5 pages shows 3/5.
            appPagingControls.SetActive(numberOfPages > 1 && numberOfItems > 0);

            if (numberOfPages > 0)
            {
                indexText.text = (currentPageIndex + 1) + "/" + numberOfPages;
            }
        }
    }

    public virtual void Next()
    {
        currentPageIndex++;

        // Wraps forward: with 3 pages, Next from index 2 goes to 0.
        if (currentPageIndex >= numberOfPages)
        {
            currentPageIndex = 0;
        }

        HideAllItems();
        pages[currentPageIndex].gameObject.SetActive(true);

        UpdateIndexText();
    }

    public virtual void Previous()
    {
        currentPageIndex--;

        // Wraps backward: with 3 pages, Previous from 0 goes to 2.
        if (currentPageIndex < 0)
        {
            currentPageIndex = numberOfPages - 1;
        }

        HideAllItems();
        pages[currentPageIndex].gameObject.SetActive(true);

        UpdateIndexText();
    }

    public bool GetGazeEnabled()
    {
        return gazeModule.gazeEnabled;
    }
}
