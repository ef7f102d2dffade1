/*
 * A serializable save entry holding an index, a user name, a date and a design name. The
 * parameterless constructor sets a fixed default date.
 */
using System;
using UnityEngine;

namespace DressDesigner
{
    [Serializable]
    public class SaveItem
    {
        public int indexName;
        public string userName;
        public DateTime date;
        public string nameOfShoeDesign;

        public SaveItem() 
        {
            date = new DateTime(2000,1,1);
        }

        public SaveItem(int indexName, string userName, DateTime date, string nameOfShoeDesign)
        {
            this.indexName = indexName;
            this.userName = userName;
            this.date = date;
            this.nameOfShoeDesign = nameOfShoeDesign;
        }
    }
}
