using System;
using System.IO;
using System.Linq;
using NorreBex.Edid;
using NorreBex.Edid.Ext;

/// <summary>
/// Loads the EDID file named first, prints what the EDID part reads from it, then renames the
/// product and writes the edited EDID to the file named second.
/// </summary>
class Program
{
    static void Main(string[] args)
    {
        var edid = new Edid(File.ReadAllBytes(args[0]));
        Console.WriteLine($"Product: {edid.DisplayProductName}, EDID {edid.VersionMajor}.{edid.VersionMinor}");
        Console.WriteLine($"Preferred timing: {edid.BaseDescriptors.OfType<Edid.Descriptor_DetailedTiming>().First()}");

        DTDCal.dtdInit();
        DTDCal.dtdRead(edid.EdidData.Skip(0x36).Take(18).ToArray(), 18);
        Console.WriteLine($"DTDCal: {DTDCal.GetText()}");

        foreach (var block in edid.ExtBlocks.OfType<Edid.ExtBlock_CTA>().SelectMany(cta => cta.DataBlocks))
            Console.WriteLine($"CTA data block: {block.TypeString}");
        foreach (var node in edid.Nodes)
            PrintNode(node, "");
        Console.WriteLine(edid.DecodeString());

        edid.DisplayProductName = "NorreBex Edit";
        File.WriteAllBytes(args[1], edid.EdidData);
        Console.WriteLine($"Wrote {args[1]} with product name {edid.DisplayProductName}");
    }

    static void PrintNode(EdidNode node, string indent)
    {
        Console.WriteLine($"{indent}{node.Name} [0x{node.Start:X3}, {node.Length} bytes]");
        foreach (var sub in node.SubNode)
            PrintNode(sub, indent + "  ");
    }
}
