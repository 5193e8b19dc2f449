/*
 * A collection of telecom entries that refuses to hold ones with no usable value.
 */
using System;
using System.Collections.ObjectModel;

namespace wellaRia.Models;

public class HHTelecomCollection : Collection<HHTelecom>
{
    /// <summary>
    /// Add and Insert both go through InsertItem, so an item whose Value is null, empty or
    /// whitespace, such as "  ", is dropped without any error; a null item itself throws because
    /// item.Value is read.
    /// </summary>
    protected override void InsertItem(int index, HHTelecom item)
    {
        if (String.IsNullOrEmpty(item.Value?.Trim()))
        {
            return;
        }

        base.InsertItem(index, item);
    }
}
