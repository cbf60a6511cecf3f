-- Made with the office schema (clsOffice.GetEntity). Copies each source visit into the receiving office
-- as a new visit (a new VisitID, the next VisitSecondaryID as a saved visit gets it, revision 1) with
-- every row that belongs to it. Its patient, providers, payor, resident, document, fee schedule and
-- risk are replaced where the visit's oldToNewParam row names a new one, and its note macros by
-- oldToNewNoteMacros; a preventive visit stays linked to its sick visit. One row per copied visit.
CREATE FUNCTION SendVisits("sourceVisits" text[], "receivingOfficeID" text, "oldToNewParam" json, "oldToNewNoteMacros" json)
RETURNS TABLE ("SourceVisitID" text, "TargetVisitID" text, "TargetSecondaryID" int) LANGUAGE sql AS $$
WITH s AS (
    SELECT v."VisitID" AS source, replace(gen_random_uuid()::text, '-', '') AS target,
        ((SELECT coalesce(max("VisitSecondaryID"), 0) FROM "VisitMaster") + row_number() OVER (ORDER BY v."VisitSecondaryID"))::int AS secondary,
        f."DecisionTypeID" AS decision, decode(o."newRisk", 'base64') AS risk, o.*
    FROM "VisitMaster" v LEFT JOIN "VisitFinal" f ON f."VisitID" = v."VisitID"
    LEFT JOIN json_to_recordset("oldToNewParam") AS o ("sourceVisitID" text, "newPatientID" text, "newProviderID" text, "newRequesterID" text, "newPayorID" text,
        "newResidentID" text, "newDocumentID" text, "newFeeScheduleID" text, "newRisk" text, "newAdditionalProviderID" text) ON o."sourceVisitID" = v."VisitID"
    WHERE v."VisitID" = ANY ("sourceVisits")),
m AS (INSERT INTO "VisitMaster" SELECT r.* FROM "VisitMaster" t JOIN s ON s.source = t."VisitID", jsonb_populate_record(t, jsonb_build_object('VisitID', s.target,
        'VisitSecondaryID', s.secondary, 'Revision', 1, 'OfficeID', "receivingOfficeID", 'ChildVisitID', (SELECT c.target FROM s c WHERE c.source = t."ChildVisitID"),
        'PatientID', coalesce(s."newPatientID", t."PatientID"), 'AttendingProviderID', coalesce(s."newProviderID", t."AttendingProviderID"),
        'RequestingProviderID', coalesce(s."newRequesterID", t."RequestingProviderID"), 'PayorID', coalesce(s."newPayorID", t."PayorID"),
        'ResidentID', coalesce(s."newResidentID", t."ResidentID"), 'AuditedDocumentID', coalesce(s."newDocumentID", t."AuditedDocumentID"),
        'AdditionalProviderID', coalesce(s."newAdditionalProviderID", t."AdditionalProviderID"))) r),
f AS (INSERT INTO "VisitFinal" SELECT r.* FROM "VisitFinal" t JOIN s ON s.source = t."VisitID",
    jsonb_populate_record(t, jsonb_build_object('VisitID', s.target, 'FeeScheduleID', coalesce(s."newFeeScheduleID", t."FeeScheduleID"))) r),
-- The new risk belongs to the visit's decision method: 2 Trailblazer, 3 AMA, any other CMS.
c AS (INSERT INTO "VisitCMSDecision" SELECT r.* FROM "VisitCMSDecision" t JOIN s ON s.source = t."VisitID",
    jsonb_populate_record(t, jsonb_build_object('VisitID', s.target, 'Risk', coalesce(CASE WHEN s.decision NOT IN (2, 3) THEN s.risk END, t."Risk"))) r),
b AS (INSERT INTO "VisitTrailblazerDecision" SELECT r.* FROM "VisitTrailblazerDecision" t JOIN s ON s.source = t."VisitID",
    jsonb_populate_record(t, jsonb_build_object('VisitID', s.target, 'DecisionRisk', coalesce(CASE WHEN s.decision = 2 THEN s.risk END, t."DecisionRisk"))) r),
a AS (INSERT INTO "VisitAMADecision" SELECT r.* FROM "VisitAMADecision" t JOIN s ON s.source = t."VisitID",
    jsonb_populate_record(t, jsonb_build_object('VisitID', s.target, 'Risk', coalesce(CASE WHEN s.decision = 3 THEN s.risk END, t."Risk"))) r),
n AS (INSERT INTO "VisitNoteMacros" SELECT DISTINCT s.target, x."targetNoteMacroID" FROM "VisitNoteMacros" t JOIN s ON s.source = t."VisitID"
    JOIN json_to_recordset("oldToNewNoteMacros") AS x ("sourceVisitID" text, "sourceNoteMacroID" text, "targetNoteMacroID" text) ON x."sourceVisitID" = t."VisitID" AND x."sourceNoteMacroID" = t."NoteMacroID"),
hl AS (INSERT INTO "VisitHistoryLevels" SELECT r.* FROM "VisitHistoryLevels" t JOIN s ON s.source = t."VisitID", jsonb_populate_record(t, jsonb_build_object('VisitID', s.target)) r),
hu AS (INSERT INTO "VisitHistoryUnobtainable" SELECT r.* FROM "VisitHistoryUnobtainable" t JOIN s ON s.source = t."VisitID", jsonb_populate_record(t, jsonb_build_object('VisitID', s.target)) r),
h AS (INSERT INTO "VisitHistory" SELECT r.* FROM "VisitHistory" t JOIN s ON s.source = t."VisitID", jsonb_populate_record(t, jsonb_build_object('VisitID', s.target)) r),
e AS (INSERT INTO "VisitExamElements" SELECT r.* FROM "VisitExamElements" t JOIN s ON s.source = t."VisitID", jsonb_populate_record(t, jsonb_build_object('VisitID', s.target)) r),
p AS (INSERT INTO "VisitProcedures" SELECT r.* FROM "VisitProcedures" t JOIN s ON s.source = t."VisitID", jsonb_populate_record(t, jsonb_build_object('VisitID', s.target)) r),
d AS (INSERT INTO "VisitDiagnosis" SELECT r.* FROM "VisitDiagnosis" t JOIN s ON s.source = t."VisitID", jsonb_populate_record(t, jsonb_build_object('VisitID', s.target)) r),
q AS (INSERT INTO "VisitMedicalNecessity" SELECT r.* FROM "VisitMedicalNecessity" t JOIN s ON s.source = t."VisitID", jsonb_populate_record(t, jsonb_build_object('VisitID', s.target)) r),
u AS (INSERT INTO "VisitOtherQuestions" SELECT r.* FROM "VisitOtherQuestions" t JOIN s ON s.source = t."VisitID", jsonb_populate_record(t, jsonb_build_object('VisitID', s.target)) r)
SELECT source, target, secondary FROM s
$$;
