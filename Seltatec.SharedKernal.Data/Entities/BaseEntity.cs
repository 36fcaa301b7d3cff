/*
 * Base type giving entities creation and optional modification timestamps, assignable only by
 * derived classes.
 */
using System;

namespace Seltatec.SharedKernal.Data.Entities
{
    public class BaseEntity
    {
        public DateTime CreatedDate { get; protected set; }

        public DateTime? ModifiedDate { get; protected set; }
    }
}
