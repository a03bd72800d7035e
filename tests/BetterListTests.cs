using System.Collections.Generic;
using System.Linq;
using Xunit;

public class BetterListTests
{
    private static BetterList<T> Of<T>(params T[] items)
    {
        BetterList<T> list = new BetterList<T>();
        foreach (T item in items)
        {
            list.Add(item);
        }
        return list;
    }

    [Fact]
    public void B1_ListAddsFindsAndTakesItems()
    {
        BetterList<string> list = Of("a", "c", "d");
        list.Insert(1, "b");
        Assert.Equal(new[] { "a", "b", "c", "d" }, Items(list));
        Assert.True(list.Contains("c"));
        Assert.Equal(3, list.IndexOf("d"));
        Assert.True(list.Remove("a"));
        list.RemoveAt(0);
        Assert.Equal("d", list.Pop());
        list[0] = "z";
        list.Add("y");
        list.Sort(string.CompareOrdinal);
        Assert.Equal(new[] { "y", "z" }, list.ToArray());
        list.Clear();
        Assert.Empty(Items(list));
        list.Add("x");
        list.Release();
        Assert.Null(list.ToArray());
    }

    [Fact]
    public void GrowthPast32KeepsItems()
    {
        BetterList<int> list = Of(Enumerable.Range(0, 32).ToArray());
        list.Insert(0, -1);
        for (int i = 32; i < 70; i++)
        {
            list.Add(i);
        }
        Assert.Equal(71, list.size);
        Assert.Equal(Enumerable.Range(-1, 71), Items(list));
        Assert.Equal(128, list.buffer.Length);
    }

    [Fact]
    public void InsertOutsideRangeAppends()
    {
        BetterList<int> list = Of(1, 2);
        list.Insert(-1, 3);
        list.Insert(3, 4);
        list.Insert(99, 5);
        Assert.Equal(new[] { 1, 2, 3, 4, 5 }, list.ToArray());
    }

    [Fact]
    public void RemoveAndRemoveAtShiftLaterItems()
    {
        BetterList<string> list = Of("a", "b", "c", "d", "e");
        Assert.True(list.Remove("b"));
        Assert.Equal(new[] { "a", "c", "d", "e" }, Items(list));
        Assert.Null(list.buffer[4]);
        list.RemoveAt(1);
        Assert.Equal(new[] { "a", "d", "e" }, Items(list));
        Assert.Null(list.buffer[3]);
        Assert.False(list.Remove("x"));
        list.RemoveAt(3);
        list.RemoveAt(-1);
        Assert.Equal(new[] { "a", "d", "e" }, list.ToArray());
    }

    [Fact]
    public void EmptyListGivesDefaults()
    {
        BetterList<int> fresh = new BetterList<int>();
        Assert.Equal(0, fresh.Pop());
        Assert.Null(fresh.ToArray());
        Assert.False(fresh.Contains(0));
        Assert.Equal(-1, fresh.IndexOf(0));
        Assert.Empty(Items(fresh));
        BetterList<string> emptied = Of("a");
        Assert.Equal("a", emptied.Pop());
        Assert.Null(emptied.Pop());
        Assert.Null(emptied.ToArray());
    }

    [Fact]
    public void SortOrdersByComparer()
    {
        foreach (int[] order in Permutations(new[] { 1, 2, 2, 3, 4, 5 }))
        {
            BetterList<int> list = Of(order);
            list.Sort((a, b) => a - b);
            Assert.Equal(new[] { 1, 2, 2, 3, 4, 5 }, Items(list));
            list.Sort((a, b) => b - a);
            Assert.Equal(new[] { 5, 4, 3, 2, 2, 1 }, Items(list));
        }
    }

    private static List<T> Items<T>(BetterList<T> list)
    {
        List<T> items = new List<T>();
        foreach (T item in list)
        {
            items.Add(item);
        }
        return items;
    }

    private static IEnumerable<int[]> Permutations(int[] items)
    {
        if (items.Length <= 1)
        {
            yield return items;
            yield break;
        }
        for (int i = 0; i < items.Length; i++)
        {
            foreach (int[] rest in Permutations(items.Where((_, j) => j != i).ToArray()))
            {
                yield return rest.Prepend(items[i]).ToArray();
            }
        }
    }
}
