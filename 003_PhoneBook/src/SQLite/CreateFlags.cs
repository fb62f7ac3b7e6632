using System;
namespace SQLite
{
    /// <summary>
    /// These are bit flags; AllImplicit is 3, which equals ImplicitPK | ImplicitIndex.
    /// </summary>
    [Flags]
    public enum CreateFlags
    {
        /// <summary>
        /// No PrimaryKey, No AutoIncrement, Use the CLR type name as the Table Name
        /// </summary>
        None = 0,
        
        /// <summary>
        /// Make the primary key from the fields named Id or ID, regardless of their case.
        /// </summary>
        ImplicitPK = 1,

        /// <summary>
        /// Create indices from the fields named *Id or [TableName]*, regardless of their case.
        /// </summary>
        ImplicitIndex = 2,
        
        /// <summary>
        /// Create Primary key, indices and use the CLR type name as the Table Name.
        /// </summary>
        AllImplicit = 3,

        /// <summary>
        /// An autoincrement primary key.
        /// </summary>
        AutoIncPK = 4,
    }
}
