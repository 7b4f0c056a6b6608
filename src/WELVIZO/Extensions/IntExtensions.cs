using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

//Linq query looking for the next available integer index between 0 and int.MaxValue ...useful for indexing lists
namespace WELVIZO.Extensions
{
    public static class IntExtensions
    {
        /// <summary>
        /// Counts up from the first element, not from 0, and returns the first value not present.
        /// {3,4,6} gives 5, {5,0} gives 6, empty gives 0. The sequence is rescanned for every
        /// candidate.
        /// </summary>
        public static int GetNextAvailableID( this IEnumerable<int> ints )
        {

            int currValue = ints.Count() > 0 ? ints.First( ) : -1; 

            while (currValue < int.MaxValue )
            {
                if ( ints.Contains( currValue+=1 ) == false) 
                {
                    return currValue;
                }

            }

            return -1;
        }
    }
}
