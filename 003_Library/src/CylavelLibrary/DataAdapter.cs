/*
 * Maps item and category names to integer symbol codes cast from an enum in the CylavelTags symbol
 * set, held in two static tables looked up by string key.
 */
using System.Collections.Generic;
using System.Net.Sockets;
using System.Xml.Serialization;
using System.Security.Cryptography;

using CylavelTags;

namespace CylavelLibrary
{
    class SymbolLookup
    {
        /// <summary>
        /// Keys are case-sensitive, so "receiver" finds nothing, and both entries give the same
        /// code.
        /// </summary>
        static internal Dictionary<string, int> ItemSymbols = new Dictionary<string, int> {
                {"Receiver",(int) Tags.mil_std_2525b_symbolset.MilStd2525B.Warfighting.Air.Electromagnetic.Electronic_warfare.RECEIVER} ,
                {"Rounds",(int) Tags.mil_std_2525b_symbolset.MilStd2525B.Warfighting.Air.Electromagnetic.Electronic_warfare.RECEIVER} };

        /// <summary>
        /// Category keys are upper case; indexing with an absent key throws KeyNotFoundException,
        /// whereas TryGetValue does not.
        /// </summary>
        static internal Dictionary<string, int> CategorySymbols = new Dictionary<string, int> {
                {"SENSOR",(int) Tags.mil_std_2525b_symbolset.MilStd2525B.Warfighting.Air.Electromagnetic.Electronic_warfare.RECEIVER} ,
                {"REPORT",(int) Tags.mil_std_2525b_symbolset.MilStd2525B.Warfighting.Air.Electromagnetic.Electronic_warfare.RECEIVER} };
        
    }
}
