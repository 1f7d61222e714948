/*
 * Keeps one saved profile's flags and a list of effect entries, each pairing a control ID with its
 * raw parameter detail and a text form of the value. AddFWSavedProfileEffect works out that text
 * once, when the entry is added, by reading the first four bytes of the parameter value as an int
 * or a float. GetFWSavedProfileEffectValueAsString later returns the stored text for a control ID
 * without converting again.
 */
using System.Globalization;

namespace Meltazo
{
    public class FWSavedProfileObject
    {
        public uint ProfileIndex;
        public uint MainIndex;
        public uint SubIndex;
        public bool IsCustomizable;
        public bool IsAutoSave;
        public bool IsFactoryDefault = true;
        public int AvatarID;
        public bool HasInitialized;

        /// <summary>
        /// Entries stay in the order they were added, and IDs are not checked for duplicates when
        /// adding.
        /// </summary>
        public System.Collections.Generic.List<FWSavedProfileEffectItem> EffectItemList;

        public FWSavedProfileObject()
        {
            EffectItemList = new System.Collections.Generic.List<FWSavedProfileEffectItem>();
        }

        public void AddFWSavedProfileEffect(MeltazoControlID AID, stEffectsParamDetail AParamDetail)
        {
            FWSavedProfileEffectItem TempEffectItem = new FWSavedProfileEffectItem();

            TempEffectItem.MalCtrlID = AID;
            TempEffectItem.ParamDetail = AParamDetail;
            //Additional content
            TempEffectItem.ParamDetailString = ConvertParamDetailToString(AParamDetail);

            EffectItemList.Add(TempEffectItem);
        }
       
        /// <summary>
        /// Scans in add order and returns the first entry with a matching ID, so with duplicate IDs
        /// the earliest added wins. When nothing matches it returns false and leaves AEffectString
        /// as the caller passed it.
        /// </summary>
        public bool GetFWSavedProfileEffectValueAsString(MeltazoControlID AID, ref string AEffectString)
        {
            for (int i = 0; i < EffectItemList.Count; ++i)
            {
                FWSavedProfileEffectItem TempEffectItem = EffectItemList[i];

                if (TempEffectItem.MalCtrlID == AID)
                {
                    AEffectString = TempEffectItem.ParamDetailString;
                    return true;
                }
            }

            return false;
        }

        private string ConvertParamDetailToString(stEffectsParamDetail AParamDetail)
        {        
            // INT and SHORT both go through the same four-byte int read. Any other type yields "0"
            // without reading the bytes.
            switch (AParamDetail.ParamType)
            {
                case EFieldValueType.SB_EFFECT_PARAM_INT:
                    // The int ToString here uses the current culture, unlike the float case below.
                    return (ConvertBytesToInt(AParamDetail.ParamValue)).ToString();
                
                case EFieldValueType.SB_EFFECT_PARAM_SHORT:
                    return (ConvertBytesToInt(AParamDetail.ParamValue)).ToString();

                case EFieldValueType.SB_EFFECT_PARAM_FLOAT:
                    // The invariant culture keeps "." as the decimal point, so 1.5 becomes "1.5"
                    // whatever the system locale is.
                    return (ConvertBytesToFloat(AParamDetail.ParamValue)).ToString(CultureInfo.InvariantCulture);

                default:
                    return "0";
            }
        }
    
        /// <summary>
        /// ParamValue must hold at least four bytes, or the indexing throws
        /// IndexOutOfRangeException. Bytes past index 3 are ignored, and the result depends on how
        /// UnionBytesEffect relates its byte fields to EffectFloat.
        /// </summary>
        private float ConvertBytesToFloat(byte[] AByteArray)
        {            
            UnionBytesEffect tempEffect = new UnionBytesEffect();

            tempEffect.EffectByte1 = AByteArray[0];
            tempEffect.EffectByte2 = AByteArray[1];
            tempEffect.EffectByte3 = AByteArray[2];
            tempEffect.EffectByte4 = AByteArray[3];

            return tempEffect.EffectFloat;
        }

        /// <summary>
        /// Does the same four-byte copy as ConvertBytesToFloat, with the same length requirement,
        /// but reads the result back through EffectInt.
        /// </summary>
        private int ConvertBytesToInt(byte[] AByteArray)
        {
            UnionBytesEffect tempEffect = new UnionBytesEffect();

            tempEffect.EffectByte1 = AByteArray[0];
            tempEffect.EffectByte2 = AByteArray[1];
            tempEffect.EffectByte3 = AByteArray[2];
            tempEffect.EffectByte4 = AByteArray[3];

            return tempEffect.EffectInt;
        }
    }
}
