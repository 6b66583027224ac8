/*
 * Maps one level entry for XML serialization, with order read from the tile attribute.
 */
using UnityEngine;
using System.Xml;
using System.Xml.Serialization;

public class LevelData{

    [XmlAttribute("tile")]
    public string order;
    
}
