namespace Cylavel.Tags.Serializer
{
    /// <summary>
    /// Provides methods for encoding tags into a specific data type
    /// </summary>
    /// <typeparam name="T">The data type of the encoded data</typeparam>
    public interface ITagEncoder<T>
    {
        /// <summary>
        /// Encodes all tags in a tags manager
        /// </summary>
        /// <param name="t">The tags manager to encode</param>
        /// <returns>The tags manager object</returns>
        T EncodeTags(Common.ITagsManager t);

        /// <summary>
        /// Encodes a tag into an object
        /// </summary>
        /// <param name="t">The tag to encode</param>
        /// <returns>The encoded tag</returns>
        T Encode(TagBool t);

        /// <summary>
        /// Encodes a tag into an object
        /// </summary>
        /// <param name="t">The tag to encode</param>
        /// <returns>The encoded tag</returns>
        T Encode(TagDouble t);

        /// <summary>
        /// Encodes a tag into an object
        /// </summary>
        /// <param name="t">The tag to encode</param>
        /// <returns>The encoded tag</returns>
        T Encode(TagEnum t);
 
        /// <summary>
        /// Encodes a tag into an object
        /// </summary>
        /// <param name="t">The tag to encode</param>
        /// <returns>The encoded tag</returns>
        T Encode(TagInt t);
 
        /// <summary>
        /// Encodes a tag into an object
        /// </summary>
        /// <param name="t">The tag to encode</param>
        /// <returns>The encoded tag</returns>
        T Encode(TagString t);
 
        /// <summary>
        /// Encodes a tag into an object
        /// </summary>
        /// <param name="t">The tag to encode</param>
        /// <returns>The encoded tag</returns>
        T Encode(Common.ITagList t);

        /// <summary>
        /// Encodes one property of one tag, identified by its id, as a name and value pair in the
        /// same encoded type T used for whole tags. ITagDecoder.DecodeProperty takes the same three
        /// items: it returns the tag id and hands back the property name and value through its ref
        /// parameters. A change to how EncodeProperty lays these out has to be matched in
        /// DecodeProperty, or the id, name and value will not line up when read back.
        /// </summary>
        T EncodeProperty(int tagID, string property, string value);
    }

    /// <summary>
    /// Provides methods for decoding tags from a specific data type
    /// </summary>
    /// <typeparam name="T">The data type of the encoded data</typeparam>
    public interface ITagDecoder<T>
    {
        /// <summary>
        /// Decodes all tags into a tags manager
        /// </summary>
        /// <param name="tags">The tags manager object to decode into</param>
        /// <param name="s">The encoded tags</param>
        void DecodeTags(Common.ITagsManager tags, T s);
        
        /// <summary>
        /// Decodes an encoded tag into a tag object
        /// </summary>
        /// <param name="s">The encoded tag</param>
        /// <returns>The decoded tag</returns>
        Common.ITag Decode(T s);

        /// <summary>
        /// Decodes an encoded tag property into a property name and property value 
        /// </summary>
        /// <param name="s">The encoded tag property</param>
        /// <param name="property">The tag property name</param>
        /// <param name="value">The tag property value</param>
        /// <returns>The decoded tag property</returns>
        int DecodeProperty(T s, ref string property, ref string value);
    }
}
