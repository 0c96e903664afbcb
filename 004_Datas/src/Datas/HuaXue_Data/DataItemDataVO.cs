/*
 * Pairs an integer id with a raw data string, both read from XML and kept unparsed.
 */
using UnityEngine;
using System.Xml.Serialization;

public class DataItemDataVO
{
    [XmlAttribute("id")]
    public int id = 0;

    [XmlAttribute("data")]
    public string data = "";
}
