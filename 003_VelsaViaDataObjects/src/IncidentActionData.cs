/*
 * Records one timestamped description tied to an incident by IncidentId.
 */
using System;

namespace VelsaVia.DataObjects
{
    public class IncidentActionData
    {
        public int Id { get; set; }
        public int IncidentId { get; set; }

        public DateTime Time { get; set; }

        public string Description { get; set; }
    }
}
