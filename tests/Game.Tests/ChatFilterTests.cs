using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class ChatFilterTests
{
    [Fact]
    public void TypedTextIsShownWithListedWordsStarredOut()
    {
        TestHelpers.Start("chatfilter", "type what the heck", "wait 0.1");
        Assert.Equal("Result: what the ****", TestHelpers.Get<Text>("Output").text);
    }

    private static ChatFilter Filter()
    {
        TestHelpers.Start("chatfilter");
        return ChatFilter._globalReference;
    }

    [Fact]
    public void LeetspeakStretchedLettersAndCaseAreCaught()
    {
        ChatFilter f = Filter();
        Assert.Equal("oh ****!", f.FilterString("oh H3ck!").output);
        Assert.Equal("******", f.FilterString("heeeck").output);
        Assert.False(f.FilterString("hello there").dirty);
        Assert.True(f.FilterString("d@rn").dirty);
    }

    [Fact]
    public void WholeWordsOnlyLeavesLongerWordsAlone()
    {
        ChatFilter f = Filter();
        f.onlyFilterWholeWords = true;
        Assert.Equal("hecking ****", f.FilterString("hecking heck").output);
        f.filterBrokenApartWords = true;
        Assert.Equal("**** you", f.FilterString("heck you").output);
        Assert.Equal("hecking", f.FilterString("hecking").output);
        f.filterBrokenApartWords = false;
        f.onlyFilterWholeWords = false;
        Assert.Equal("****ing ****", f.FilterString("hecking heck").output);
    }

    [Fact]
    public void KeptLettersAndStretchWordShapeTheReplacement()
    {
        ChatFilter f = Filter();
        f.keepFirstLetter = true;
        f.keepLastLetter = true;
        Assert.Equal("h**k", f.FilterString("heck").output);
        f.keepFirstLetter = f.keepLastLetter = false;
        f.filterMode = ChatFilter.FilterMode.StretchWord;
        Assert.Equal("bleep", f.FilterString("darn").output);
        Assert.Equal("bleeeeeep", f.FilterString("heeeeeeck").output);
    }

    [Fact]
    public void WithoutAFilterAnEmptyCleanResultComesBack()
    {
        TestHelpers.Start("chatfilter");
        Object.DestroyImmediate(ChatFilter._globalReference.gameObject);
        ChatFilter.FilterResult r = ChatFilter.Filter("heck");
        Assert.Equal("", r.output);
        Assert.False(r.dirty);
    }
}
