/*
 * Exercises the SimpleJSON array node: adding under an ignored key, writing through index -1 or a
 * string key, reading past the end, removal, enumeration, both text layouts and binary
 * serialization.
 */
using System.IO;
using System.Linq;
using SimpleJSON;
using Xunit;

public class JsonTests {
    [Fact]
    public void AnArrayIndexesAddsRemovesEnumeratesPrintsAndSerializes() {
        var array = new JSONArray();
        var first = new JSONArray();
        var second = new JSONArray();
        array.Add("ignored", first);
        // Index -1 and the string key on the next line both append, which is why the count is
        // three.
        array[-1] = second;
        array["key"] = new JSONArray();
        Assert.Equal(3, array.Count);
        Assert.Same(second, array[1]);
        Assert.IsType<JSONLazyCreator>(array[3]);
        Assert.Same(array[2], array.Remove(2));
        Assert.Null(array.Remove(5));
        Assert.Equal(new JSONNode[] { first, second }, array.Cast<JSONNode>());
        Assert.Equal(array.Childs, array.Cast<JSONNode>());
        Assert.Equal("[ [  ], [  ] ]", array.ToString());
        Assert.Equal("[ \n   [ \n   ], \n   [ \n   ]\n]", array.ToString(""));
        array.Remove(first);
        var bytes = new MemoryStream();
        array.Serialize(new BinaryWriter(bytes));
        Assert.Equal(new byte[] { 1, 1, 0, 0, 0, 1, 0, 0, 0, 0 }, bytes.ToArray());
    }
}
