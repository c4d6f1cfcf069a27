/*
 * Returning true from both methods makes the property grid offer a drop-down and accept only its
 * entries. The entries come from GetStandardValues, which is not overridden here.
 */
using System.ComponentModel;
using System.Drawing;

namespace DalveFen
{
    /// <summary>
    /// 分辨率下拉选择：属性表中从设备支持的分辨率里选一个；子类给出可选的分辨率
    /// </summary>
    public class SizeSelector : SizeConverter
    {
        public override bool GetStandardValuesSupported(ITypeDescriptorContext context)
        {
            return true;
        }

        public override bool GetStandardValuesExclusive(ITypeDescriptorContext context)
        {
            return true;
        }
    }
}
