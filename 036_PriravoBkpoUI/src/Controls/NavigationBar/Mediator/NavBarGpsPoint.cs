/*
 * Holds one GPS point as a plain mutable record: each property reads and writes its own backing
 * field with no checks, conversion or change notification.
 */
using System;
using System.Windows;

namespace Priravo.Bkpo.UI.Controls.NavigationBar.Mediator
{
    class NavBarGpsPoint
    {
        #region Constructors
        /// <summary>
        /// Leaves every field at its default, so ID and Name are null, the numeric fields are 0,
        /// Visible and Reliability are false and DateTime is DateTime.MinValue until a caller sets
        /// them.
        /// </summary>
        public NavBarGpsPoint() { }
        #endregion
        #region Fields
        private string id;
        private int number;
        private string name;
        private bool visible;
        private DateTime dateTime;
        private int speed;
        private int course;
        private int altitude;
        /// <summary>
        /// Length, Longitude and Latitude are doubles, while speed, course, altitude and timeLength
        /// are integers and so cannot keep fractional values.
        /// </summary>
        private double length;
        private int timeLength;
        private double longitude;
        private double latitude;
        private bool reliability;
        #endregion
        #region Properties
        /// <summary>
        /// Setters accept any value, including null strings and negative numbers, and store it
        /// unchanged.
        /// </summary>
        public string ID
        {
            get { return id; }
            set { id = value; }
        }
        public int Number
        {
            get { return number; }
            set { number = value; }
        }
        public string Name
        {
            get { return name; }
            set { name = value; }
        }
        public bool Visible
        {
            get { return visible; }
            set { visible = value; }
        }
        public DateTime DateTime
        {
            get { return dateTime; }
            set { dateTime = value; }
        }
        public int Speed
        {
            get { return speed; }
            set { speed = value; }
        }
        public int Course
        {
            get { return course; }
            set { course = value; }
        }
        public int Altitude
        {
            get { return altitude; }
            set { altitude = value; }
        }
        public double Length
        {
            get { return length; }
            set { length = value; }
        }
        public int TimeLength
        {
            get { return timeLength; }
            set { timeLength = value; }
        }
        public double Longitude
        {
            get { return longitude; }
            set { longitude = value; }
        }
        public double Latitude
        {
            get { return latitude; }
            set { latitude = value; }
        }
        public bool Reliability
        {
            get { return reliability; }
            set { reliability = value; }
        }
        #endregion
    }
}
