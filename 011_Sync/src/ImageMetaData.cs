/*
 * Reads EXIF metadata from an image file through System.Drawing and returns each value as display
 * text. It gives the date taken, the camera maker and the GPS latitude and longitude. The image is
 * loaded once in the constructor and kept in targetImg, which each getter reads. A missing tag
 * gives "--".
 */
using System;
using System.Text;

namespace Sync
{
    class ImageMetaData
    {
        //Declarations 
        public System.Drawing.Image targetImg;

        //Constructor
        public ImageMetaData(string strImagePath)
        {
            // Image.FromFile keeps the file locked for as long as targetImg is alive.
            targetImg = System.Drawing.Image.FromFile(strImagePath);

        }
        //Get DateTaken
        public string DateTaken()
        {
            try
            {
                System.Drawing.Imaging.PropertyItem pDateTaken;
                // GetPropertyItem throws when the image lacks this item, which lands in the catch
                // and returns "--".
                pDateTaken = targetImg.GetPropertyItem(306);
                string strDateTaken = System.Text.Encoding.UTF8.GetString(pDateTaken.Value).Trim();
                strDateTaken = strDateTaken.Trim('\0');
                // Expects text shaped like "YYYY:MM:DD hh:mm:ss". The time keeps its leading
                // space, and the first 10 characters become the date with ':' turned into '/',
                // giving "YYYY/MM/DD hh:mm:ss". Text with no space, or shorter than 10 characters,
                // makes Substring throw and yields "--".
                string sTime = strDateTaken.Substring(strDateTaken.IndexOf(" "), strDateTaken.Length - strDateTaken.IndexOf(" "));
                string sDate = strDateTaken.Substring(0, 10);
                sDate = sDate.Replace(":", "/");
                strDateTaken = sDate + sTime;
                return strDateTaken;
            }
            catch
            {
                return "--";
            }



        }
        //Get Camera Maker

        public string CameraMaker()
        {
            string sCamMaker = "";
            try
            {

                System.Drawing.Imaging.PropertyItem property = this.targetImg.GetPropertyItem(272);
                System.Text.ASCIIEncoding ascii = new System.Text.ASCIIEncoding();
                // The bytes are read as ASCII and the trailing NUL terminator is trimmed off.
                sCamMaker = ascii.GetString(property.Value).ToString();
                return sCamMaker.Trim('\0');
            }
            catch
            {
                return "--";
            }
        }

        //Get Latitude and Longitude Values 
        public string GPSLatitude()
        {
            // Returns decimal degrees from three rationals for degrees, minutes and seconds. Each
            // is a 4-byte numerator followed by a 4-byte denominator. 51/1, 30/1, 36/1 gives 51 +
            // 30/60 + 36/3600 = 51.51. The result is negative for a southern latitude, and ToString
            // uses the current culture's decimal separator.
            string sretlatitude = "";
            int indexlat;
            int[] propertyIdList = targetImg.PropertyIdList;
            // The item's position in PropertyIdList is reused as an index into PropertyItems,
            // which relies on both arrays listing items in the same order.
            indexlat = Array.IndexOf(propertyIdList, 2);
            if (indexlat == -1)
                return "--";
            System.Drawing.Imaging.PropertyItem item = targetImg.PropertyItems[indexlat];
            // Three rationals are read at byte offsets 0, 8 and 16. A value shorter than 24 bytes
            // throws out of the method, since nothing here catches it.
            double num = BitConverter.ToUInt32(item.Value, 0);
            uint num2 = BitConverter.ToUInt32(item.Value, 4);
            double num3 = BitConverter.ToUInt32(item.Value, 8);
            uint num4 = BitConverter.ToUInt32(item.Value, 12);
            double num5 = BitConverter.ToUInt32(item.Value, 0x10);
            uint num6 = BitConverter.ToUInt32(item.Value, 20);
            double num7 = 0.0;
            // Each part is added only when its numerator or denominator is non-zero, so an
            // all-zero part is skipped instead of producing NaN.
            if ((num2 != 0) || (num != 0.0))
                num7 = num / ((double)num2);

            if ((num4 != 0) || (num3 != 0.0))
                num7 += (num3 / ((double)num4)) / 60.0;

            if ((num6 != 0) || (num5 != 0.0))
                num7 += (num5 / ((double)num6)) / 3600.0;

            // The first byte of item 1's value is the reference letter; 'S' flips the sign.
            int indexlatref = Array.IndexOf(propertyIdList, 1);
            if (indexlatref != -1 && targetImg.PropertyItems[indexlatref].Value.Length > 0 && targetImg.PropertyItems[indexlatref].Value[0] == (byte)'S')
                num7 = -num7;
            sretlatitude = num7.ToString();
            return sretlatitude.Trim('\0');
        }

        /// <summary>
        /// Decodes the same way as GPSLatitude but reads items 4 and 3 and negates for a 'W'
        /// reference: 2/1, 15/1, 0/1 with 'W' gives -2.25.
        /// </summary>
        public string GPSLongitude()
        {
            int indexlon;

            int[] propertyIdList = targetImg.PropertyIdList;
            string sretlongitude = "";
            indexlon = Array.IndexOf(propertyIdList, 4);

            if (indexlon == -1)
                return "--";
            System.Drawing.Imaging.PropertyItem item = targetImg.PropertyItems[indexlon];
            double num = BitConverter.ToUInt32(item.Value, 0);
            uint num2 = BitConverter.ToUInt32(item.Value, 4);
            double num3 = BitConverter.ToUInt32(item.Value, 8);
            uint num4 = BitConverter.ToUInt32(item.Value, 12);
            double num5 = BitConverter.ToUInt32(item.Value, 0x10);
            uint num6 = BitConverter.ToUInt32(item.Value, 20);
            double num7 = 0.0;
            if ((num2 != 0) || (num != 0.0))
                num7 = num / ((double)num2);

            if ((num4 != 0) || (num3 != 0.0))
                num7 += (num3 / ((double)num4)) / 60.0;

            if ((num6 != 0) || (num5 != 0.0))
                num7 += (num5 / ((double)num6)) / 3600.0;

            int indexlonref = Array.IndexOf(propertyIdList, 3);
            if (indexlonref != -1 && targetImg.PropertyItems[indexlonref].Value.Length > 0 && targetImg.PropertyItems[indexlonref].Value[0] == (byte)'W')
                num7 = -num7;
            sretlongitude = num7.ToString();
            return sretlongitude.Trim('\0');
        }

    }
}
