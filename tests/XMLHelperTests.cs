/*
 * Checks XMLHelper's readers on small inputs: what each gives for empty, missing or unparsable
 * attributes, for vectors with the wrong number of parts, and for colours that are not separated
 * by semicolons.
 */
using System.Xml;
using UnityEngine;
using Xunit;

public class XMLHelperTests
{
    static XmlElement Element(string xml)
    {
        var doc = new XmlDocument();
        doc.LoadXml(xml);
        return doc.DocumentElement;
    }

    [Fact]
    public void MissingOrBadAttributesReadAsNullFalseAndZero()
    {
        // An empty name reads as null, just like an absent one. Count 'x' reads as 0, and 'yes' is
        // not true, while 'True' is.
        XmlElement e = Element("<n name='' count='x' on='yes'/>");
        Assert.Null(XMLHelper.GetValueWithString(e, "name"));
        Assert.Null(XMLHelper.GetValueWithString(e, "absent"));
        Assert.Equal(0, XMLHelper.GetValueWithInt(e, "count"));
        Assert.False(XMLHelper.GetValueWithBool(e, "on"));
        Assert.True(XMLHelper.GetValueWithBool(Element("<n on='True'/>"), "on"));
        Assert.Equal(12, XMLHelper.GetValueWithInt(Element("<n count='12'/>"), "count"));
    }

    [Fact]
    public void VectorsNeedExactlyTheirPartCountSeparatedByCommas()
    {
        Assert.Equal(new Vector3(1, 2, 3), XMLHelper.GetValueWithVector3("1,2,3"));
        // Two parts for a Vector3, or three for a Vector2, give the zero vector.
        Assert.Equal(Vector3.zero, XMLHelper.GetValueWithVector3("1,2"));
        Assert.Equal(new Vector2(4, 5), XMLHelper.GetValueWithVector2("4,5"));
        Assert.Equal(Vector2.zero, XMLHelper.GetValueWithVector2("4,5,6"));
    }

    [Fact]
    public void ColoursSplitOnSemicolonsAndDefaultToClearGray()
    {
        Color red = XMLHelper.GetValueWithColor("1;0;0;1");
        Assert.Equal(new Color(1, 0, 0, 1), red);
        // Commas are not split as separators, so the colour falls back to half gray with zero
        // alpha.
        Color fallback = XMLHelper.GetValueWithColor("1,0,0,1");
        Assert.Equal(new Color(0.5f, 0.5f, 0.5f, 0f), fallback);
    }
}
