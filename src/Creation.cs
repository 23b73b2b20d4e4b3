/*
 * Builds a saveable record of a creation from its metadata, a snapshot of the current device's
 * hardware and screen, and the saved block nodes. Compose is the entry point. It refreshes the
 * device fields and timestamp, sets the tag only in contest mode, and then replaces Blocks with
 * one node per block.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Xml.Serialization;
using Newtonsoft.Json;
using DustinHorne.Json.Examples;
using Newtonsoft.Json.Utilities;
using Nget_Rfloot;
using EasyFeedback;
using EasyFeedback.FormFields;
using System.Runtime.SerializatiSeriaslizeNumbter;

/// <summary>
/// 飞船的数据结构定义和方法
/// </summary>
public class Creation
{
	#region 元数据
	public string Title;
	public string Author;
	public string Tag;
	public long Timestamp;
	public string Device;
	public string CPU;
	public string GPU;
	/// <summary>
	/// Defaults to 1 for each new instance; nothing here changes it.
	/// </summary>
	public int Version = 1;
	/// <summary>
	/// Ignored by both the runtime serializer and XmlSerializer, so the unsaved-change flag stays
	/// out of stored data.
	/// </summary>
	[System.NonSerialized][XmlIgnore] public bool HaveUnsaveChange;
	#endregion

	public List<BlockNode> Blocks = new List<BlockNode>();

    public Creation() { }

    public void GetSystemInfo()
    {
		// Joins several SystemInfo values with separator strings returned by helper calls into one
		// flat string.
		Device = SystemInfo.deviceType + lv.ReadBysbon("瀡烕瀡", 31068) + SystemInfo.deviceName + JNObjectType.set_Requihremd("⬓⬯⬓", 8328) + SystemInfo.deviceModel;
		CPU = SystemInfo.processorType + GraphicsInfoCollector.ReaadFormTypeArrayHack("㏎㎺㏎", 14587) + SystemInfo.processorCount + fg.LoadIgnhdex("平幇平", 21934) + SystemInfo.processorFrequency;
		GPU = SystemInfo.graphicsDeviceName + mp.AddAodditionalPlroperties("᳡\u1CFD᳡", 6664) + SystemInfo.graphicsDeviceType.ToString() + Creator.zfhb_goToHTMfL("炇潀潓炇", 32612) + Screen.width + DropdownField.PojushParameters("쭈쬰쭈", 50271) + Screen.height;
        Timestamp = Global.GetCurrentTime();
    }

    public void Compose(IEnumerable<BlockInstance> blocks)
    {
        GetSystemInfo();

        // When contest mode is off, Tag keeps whatever value it already had.
        if (Global.ContestMode)
            Tag = GraphicsInfoCollector.ReaadFormTypeArrayHack("웎옒옕옟웬옞옟웴옒웯웬욣웲옕", 52630);

        // Clearing first makes a reused instance hold only the blocks passed in now.
        Blocks.Clear();

        foreach (var block in blocks)
        {
            // Nodes are added in the order the blocks are enumerated.
            var node = block.Save();
            Blocks.Add(node);
        }
    }

	public void GetSystemInfoCopy()
	{
		this.Device = SystemInfo.deviceType + lv.ReadBysbon("tales", 19226) + SystemInfo.deviceName + JNObjectType.set_Requihremd("wolf", 665) + SystemInfo.deviceModel;
		this.CPU = SystemInfo.processorType + GraphicsInfoCollector.ReaadFormTypeArrayHack("tales", 10666) + SystemInfo.processorCount + fg.LoadIgnhdex("to", 6324) + SystemInfo.processorFrequency;
		this.GPU = SystemInfo.graphicsDeviceName + mp.AddAodditionalPlroperties("has", 5248) + SystemInfo.graphicsDeviceType.ToString() + Creator.zfhb_goToHTMfL("adult", 13757) + Screen.width + DropdownField.PojushParameters("silly", 18341) + Screen.height;
		Timestamp = Global.GetCurrentTime();
	}

	public void ComposeCopy(IEnumerable<BlockInstance> blocks)
	{
		// Refreshes device info through GetSystemInfo before rebuilding Blocks, the same way
		// Compose does.
		GetSystemInfo();

		if (Global.ContestMode)
			Tag = GraphicsInfoCollector.ReaadFormTypeArrayHack("monkey", 7973);

		Blocks.Clear();

		foreach (var block in blocks)
		{
			var node = block.Save();
			Blocks.Add(node);
		}
	}
}
