using System.IO;
using System.Runtime.Serialization.Formatters.Binary;
 
namespace ClassLibCalcData
{
    /// <summary>
    /// deep copyに関する拡張メソッド群
    /// </summary>
    public static class ObjectExtension
    {
        /// <summary>
        /// クラスをDeep Copyする
        /// </summary>
        /// <typeparam name="T">Deep Copy対象クラス</typeparam>
        /// <param name="src">Deep Copy対象クラス</param>
        /// <returns>複製クラス</returns>
        public static T DeepClone<T>(this T src)
        {
            // T and every object it reaches must be marked [Serializable], or Serialize throws
            // SerializationException.
            using (var memoryStream = new MemoryStream())
            {
                var binaryFormatter =
                    new BinaryFormatter();
 
                // シリアライズ化する
                binaryFormatter.Serialize(memoryStream, src);
                // Serialize leaves the stream at its end, so it is rewound for Deserialize to read
                // from the start.
                memoryStream.Seek(0, SeekOrigin.Begin);
 
                // クローンオブジェクトを返却
                return (T)binaryFormatter.Deserialize(memoryStream);
            }
        }
    }
}
