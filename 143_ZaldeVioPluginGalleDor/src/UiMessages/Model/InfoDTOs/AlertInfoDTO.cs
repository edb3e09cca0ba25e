/*
 * DTO carrying an alert's name and current time.
 */
using ZaldeVio.Plugin.GalleDor.Model;

namespace ZaldeVio.Plugin.GalleDor.UiMessages.Model.InfoDTOs
{
    public class AlertInfoDTO
    {
        public string Name { get; set; }
        public int CurrentTime { get; set; }

        /// <summary>
        /// The explicit cast copies only Name and CurrentTime. A null alertModel throws
        /// NullReferenceException.
        /// </summary>
        public static explicit operator AlertInfoDTO(AlertConfiguration alertModel)
        {
            return new AlertInfoDTO
            {
                Name = alertModel.Name, CurrentTime = alertModel.CurrentTime
            };
        }
    }
}
