/*
 * Plain holder of four settable values, Number, Type, Id and Count; the constructor calls an empty
 * Init, so every value starts at 0 or null.
 */
using System;


namespace Assets.Script.Model
{
    public class MyRecruitRewardInfo
    {
        public MyRecruitRewardInfo()
        {
            this.Init();
        }
        public void Init()
        {
        }
        public int Number
        {
            get;
            set;
        }
        public string Type
        {
            get;
            set;
        }
        public int Id
        {
            get;
            set;
        }
        public int Count
        {
            get;
            set;
        }
    }
}
