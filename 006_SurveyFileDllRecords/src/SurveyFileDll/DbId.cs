namespace SurveyFileDll
{
	/// <summary>
	/// Record ID with a process-wide counter; every ID assigned through a constructor or the ID
	/// setter raises the counter, so later generated IDs stay above every ID already seen.
	/// </summary>
	public class DbId : System.IComparable<DbId>
	{

        #region Constructors and Destructor
        /// <summary>
        /// Given a seed value, specify a record ID manually. Usually this is
        /// done if you're interacting with a list of points, which have
        /// record number instead of our 0-1-2 numbers. 
        /// </summary>
        /// <param name="seed"></param>
		public DbId(uint seed)
		{
		    this._value = seed;

            // Keeps the shared counter at the highest seen ID, so GetNewValue never hands out a
            // number already loaded from a file.
            if(seed > _lastGenerated)
				_lastGenerated = seed;
		}

        /// <summary>
        /// Default constructor. NULL indicates invalid, so start at
        /// NULL to indicate an invalid ID.
        /// </summary>
		public DbId()
		{
		    // Does not touch the shared counter, so a default ID never takes part in generation
		    // until GetNewValue is called.
		    this._value = NULL;
		}

	    #endregion //Constructors and Destructor

		#region Properties
		private static uint _lastGenerated;
		public static uint NULL
		{
		    get { return 0u; }
		}
		public int CompareTo(DbId rhs) 
		{
			// Any ID sorts after null, which keeps SortedDictionary ordering well defined.
			if (rhs == null)
				return 1;

		    return ID.CompareTo(rhs.ID);
		}

		private uint _value;
        public uint ID
		{
			get{ return _value;}
            set
            {
                // Same rule as the seeded constructor: setting an ID from a file record moves the
                // counter up.
                if (value > _lastGenerated)
                    _lastGenerated = value;
                _value = value;
            }
		}

		#endregion  //Properties

        /// <summary>
        /// Reset the seed used to generate new record IDs.
        /// </summary>
        public static void ResetSeed()
        {
            _lastGenerated = NULL;
        }

        /// <summary>
        /// Generate a new unique record ID.
        /// </summary>
		public void GetNewValue()
		{
		    // Pre-increments the shared counter and takes the result, so with a counter of 41 this
		    // ID becomes 42. Not thread safe; the counter is static.
		    _value = _lastGenerated = (++_lastGenerated);
		}
        /// <summary>
        /// Return value of ID as string
        /// </summary>
        public override string ToString()
        {
            return ID.ToString();
        }

        /// <summary>
        /// Check if the given object is a DbId with the same value.
        /// </summary>
        /// <param name="obj"></param>
        /// <returns></returns>
        public override bool Equals(object obj)
        {
            if (obj is DbId)
                return ID.Equals(((DbId)obj).ID);
            else
                return false;
        }

        /// <summary>
        /// Invalidate this ID. Doesn't necessarily delete the record itself. 
        /// </summary>
        public void Invalidate()
        {
            _value = NULL;
        }

        /// <summary>
        /// Reports if this ID is valid.
        /// </summary>
        public bool IsValid
        {
            // Zero is the invalid value; every other uint counts as valid.
            get { return _value > NULL; }
        }

        #region Hash Code
        /// <summary>
        /// Hash our integer value, in case someone wants to use this
        /// as a key to dictionary, etc. 
        /// </summary>
        /// <returns></returns>
        public override int GetHashCode()
        {
            return ID.GetHashCode();
        }
	    #endregion //Hash Code  
	}
}
