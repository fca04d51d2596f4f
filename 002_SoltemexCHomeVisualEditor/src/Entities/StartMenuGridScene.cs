/*
 * Declares a serializable Layer subtype that adds no members of its own.
 */
using System;
using System.Xml.Serialization;

namespace Soltemex.CHomeVisualEditor.Entities
{
    [Serializable]
    public class StartMenuGridScene : Layer
    { }
}
