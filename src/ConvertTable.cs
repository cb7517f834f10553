/*
 * Settable properties describing one table to convert. Extension starts as ".csv" and Kensuu as an
 * empty string.
 */
namespace FeeKiriToDotNetConvert
{
    public class ConvertTable
    {
        public ConvertTable() 
        {
            
        }

      
        public string Name { get; set; }

        public string KiriName { get; set; }

        public string SQLiteName { get; set; }

        public string Extension { get; set; } = ".csv";

        public string Kensuu { get; set; } = "";


    }


}
