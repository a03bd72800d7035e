/*
 * A growable list backed by an array: slots 0 to size-1 of buffer hold the items, and the array
 * may be longer than size. Add and Insert double the array through AllocateMore when it is full,
 * while Remove and RemoveAt shift later items left and clear the freed slot. Clear only resets
 * size, and Release also drops the array. ToArray trims buffer to exactly size and returns that
 * same array, so the caller and the list then share it.
 */
using System;
using System.Diagnostics;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class BetterList<T>
{
    /// <summary>
    /// Yields only the first size slots, and nothing when buffer is null. As an iterator it reads
    /// buffer lazily, so changes made during the loop are seen.
    /// </summary>
    public System.Collections.Generic.IEnumerator<T> GetEnumerator ()
    {
        if (buffer != null)
        {
            for (int i = 0; i < size; ++i)
            {
                yield return buffer[i];
            }
        }
    }

    /// <summary>
    /// Only the array's own bounds are checked, not size, so an index between size and
    /// buffer.Length reads or writes an unused slot.
    /// </summary>
    [DebuggerHidden]
    public T this [int i]
    {
        get
        {
            return buffer[i];
        }
        set
        {
            buffer[i] = value;
        }
    }


    public T[] buffer;
    public int size = 0;

    void AllocateMore ()
    {
        // The new length is twice the old one but at least 32, so 32 becomes 64, and a 10-slot
        // array assigned from outside becomes 32.
        T[] newList = (buffer != null) ? new T[Mathf.Max(buffer.Length << 1, 32)] : new T[32];
        if (buffer != null && size > 0) buffer.CopyTo(newList, 0);
        buffer = newList;
    }

    /// <summary>
    /// With size 3 and a 32-slot buffer this copies into a 3-slot array; with size 0 buffer becomes
    /// null, so ToArray on an empty list returns null.
    /// </summary>
    void Trim ()
    {
        if (size > 0)
        {
            if (size < buffer.Length)
            {
                T[] newList = new T[size];
                for (int i = 0; i < size; ++i) newList[i] = buffer[i];
                buffer = newList;
            }
        }
        else buffer = null;
    }

    /// <summary>
    /// The array and the references in it are kept, and Add overwrites them later.
    /// </summary>
    public void Clear () { size = 0; }

    public void Release () { size = 0; buffer = null; }

    public void Add (T item)
    {
        if (buffer == null || size == buffer.Length) AllocateMore();
        buffer[size++] = item;
    }

    public void Insert (int index, T item)
    {
        // Growing first leaves room for the shift into buffer[size]. With size 3 and index 1,
        // items move 2 to 3 and then 1 to 2 before the insert; a negative index or one at or past
        // size appends instead.
        if (buffer == null || size == buffer.Length) AllocateMore();

        if (index > -1 && index < size)
        {
            for (int i = size; i > index; --i) buffer[i] = buffer[i - 1];
            buffer[index] = item;
            ++size;
        }
        else Add(item);
    }

    public bool Contains (T item)
    {
        if (buffer == null) return false;
        // Uses the stored element's own Equals, whereas Remove uses EqualityComparer<T>.Default.
        for (int i = 0; i < size; ++i) if (buffer[i].Equals(item)) return true;
        return false;
    }

    public int IndexOf (T item)
    {
        if (buffer == null) return -1;
        for (int i = 0; i < size; ++i) if (buffer[i].Equals(item)) return i;
        return -1;
    }

    public bool Remove (T item)
    {
        if (buffer != null)
        {
            EqualityComparer<T> comp = EqualityComparer<T>.Default;

            for (int i = 0; i < size; ++i)
            {
                if (comp.Equals(buffer[i], item))
                {
                    --size;
                    // The first match is cleared, later items are moved down one slot, and the old
                    // last slot is reset so it holds no stale reference.
                    buffer[i] = default(T); for (int b = i; b < size; ++b) buffer[b] = buffer[b + 1]; buffer[size] = default(T);
                    return true;
                }
            }
        }
        return false;
    }

    public void RemoveAt (int index)
    {
        if (buffer != null && index > -1 && index < size)
        {
            --size; buffer[index] = default(T); for (int b = index; b < size; ++b) buffer[b] = buffer[b + 1]; buffer[size] = default(T);
        }
    }

    public T Pop ()
    {
        if (buffer != null && size != 0)
        {
            T val = buffer[--size]; buffer[size] = default(T);
            return val;
        }
        // An empty list returns default(T), the same value a stored default would give.
        return default(T);
    }

    public T[] ToArray () { Trim(); return buffer; }

    /// <summary>
    /// A bubble sort that swaps only on a positive result, so equal items keep their order. Until
    /// the first swap of a pass, start follows one slot behind i, so the next pass begins just
    /// before that swap. Sorting ends after a pass with no swaps, and a size below 2 does no
    /// comparisons.
    /// </summary>
    [DebuggerHidden]
    [DebuggerStepThrough]
    public void Sort (CompareFunc comparer)
    {
        int start = 0;
        int max = size - 1;
        bool changed = true;

        while (changed)
        {
            changed = false;

            for (int i = start; i < max; ++i)
            {
                // Compare the two values
                if (comparer(buffer[i], buffer[i + 1]) > 0)
                {
                    T temp = buffer[i];
                    buffer[i] = buffer[i + 1];
                    buffer[i + 1] = temp;
                    changed = true;
                }
                else if (!changed)
                {
                    start = (i == 0) ? 0 : i - 1;
                }
            }
        }
    }

    /// <summary>
    /// A positive result means left belongs after right.
    /// </summary>
    public delegate int CompareFunc (T left, T right);
}
