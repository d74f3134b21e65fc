/*
 * Holds the view name, payload and tab index used to open a view, with backView as a link to
 * another ViewParamVo.
 */
using System;
using UnityEngine;

public class ViewParamVo
{
    public String viewName;
    public System.Object data;
    public int tabIndex;
    public ViewParamVo backView;

    public ViewParamVo(String viewName, System.Object data = null, int tabIndex = 0)
    {
        this.viewName = viewName;
        this.data = data;
        this.tabIndex = tabIndex;
    }

    /// <summary>
    /// Decided by viewName alone: true when it is neither null nor empty.
    /// </summary>
    public bool HasBackView()
    {
        return string.IsNullOrEmpty(viewName) == false;
    }

    public override string ToString()
    {
        return string.Format("ViewParamVo[fromViewName={0}, data={1}, tabIndex = {2}, HasBackView = {3}]",
            viewName, data, tabIndex, HasBackView());
    }
}
