-- The Provided database: the reference code sets Mibemex reads (service types, E/M and other
-- procedure codes, ICD-10 codes, modifiers, add-ons, question types and questions, history and
-- exam elements, risk elements). A small set with short descriptions of our own.
-- Loaded by scripts/setup-provided.sh; loading it again replaces the rows.
SET client_min_messages = warning;
BEGIN;

CREATE TABLE IF NOT EXISTS "ServiceTypes" ("ServiceTypeID" integer PRIMARY KEY, "ParentID" integer NOT NULL,
  "ServiceType" text NOT NULL, "ServiceLevel" integer NOT NULL, "HistoryScreenID" integer NOT NULL,
  "TimeTypeID" smallint NOT NULL, "IsProblemWithDocumentation" boolean NOT NULL, "HelpText" text,
  "BeginDate" timestamp NOT NULL, "EndDate" timestamp NOT NULL);
CREATE TABLE IF NOT EXISTS "CPTCodes" ("Code" text NOT NULL, "ServiceTypeID" integer NOT NULL, "Description" text NOT NULL,
  "Established" boolean NOT NULL, "New" boolean NOT NULL, "BeginDate" timestamp NOT NULL, "EndDate" timestamp NOT NULL,
  PRIMARY KEY ("Code", "ServiceTypeID", "BeginDate"));
CREATE TABLE IF NOT EXISTS "Procedures" ("Code" text NOT NULL, "Description" text NOT NULL,
  "BeginDate" timestamp NOT NULL, "EndDate" timestamp NOT NULL, PRIMARY KEY ("Code", "BeginDate"));
CREATE TABLE IF NOT EXISTS "DiagnosisCodes" ("Code" text NOT NULL, "Description" text NOT NULL, "Version" integer NOT NULL,
  "IsValid" boolean NOT NULL, "BeginDate" timestamp NOT NULL, "EndDate" timestamp NOT NULL, PRIMARY KEY ("Code", "BeginDate"));
CREATE TABLE IF NOT EXISTS "Modifiers" ("Modifier" text PRIMARY KEY, "BeginDate" timestamp NOT NULL, "EndDate" timestamp NOT NULL);
CREATE TABLE IF NOT EXISTS "Addons" ("Code" text PRIMARY KEY, "Description" text NOT NULL, "GroupID" text,
  "MinimumInterval" integer NOT NULL, "MaximumMultiplier" integer NOT NULL, "BeginDate" timestamp NOT NULL, "EndDate" timestamp NOT NULL);
CREATE TABLE IF NOT EXISTS "AddonPrimaries" ("AddonCode" text NOT NULL, "PrimaryCode" text NOT NULL, PRIMARY KEY ("AddonCode", "PrimaryCode"));
CREATE TABLE IF NOT EXISTS "QuestionTypes" ("QuestionTypeID" integer NOT NULL, "ServiceTypeID" integer NOT NULL,
  "QuestionType" text NOT NULL, "Description" text, "MasterID" text, "Priority" boolean NOT NULL,
  "BeginDate" timestamp NOT NULL, "EndDate" timestamp NOT NULL, PRIMARY KEY ("QuestionTypeID", "ServiceTypeID"));
CREATE TABLE IF NOT EXISTS "OtherQuestions" ("QuestionTypeID" integer NOT NULL, "Number" integer NOT NULL, "MasterID" text,
  "Question" text NOT NULL, "LabelText" text, "Continue" boolean, "ProblemWithDocumentation" boolean NOT NULL,
  "BeginDate" timestamp NOT NULL, "EndDate" timestamp NOT NULL, PRIMARY KEY ("QuestionTypeID", "Number", "BeginDate"));
-- A validation of a question type: the first row (by Ordinal) whose Answers pattern (one character
-- per question number: Y, N or - for any) the visit's answers fit gives the result.
CREATE TABLE IF NOT EXISTS "QuestionValidations" ("QuestionTypeID" integer NOT NULL, "Ordinal" integer NOT NULL,
  "Answers" text NOT NULL, "Result" boolean, "ValidationString" text, "Success" text, "Fail" text,
  "BeginDate" timestamp NOT NULL, "EndDate" timestamp NOT NULL, PRIMARY KEY ("QuestionTypeID", "Ordinal", "BeginDate"));
CREATE TABLE IF NOT EXISTS "HistoryElements" ("HistoryElementID" integer PRIMARY KEY, "Element" text NOT NULL);
CREATE TABLE IF NOT EXISTS "ExamElements" ("ExamElementID" integer PRIMARY KEY, "ExamTypeID" integer NOT NULL,
  "Element" text NOT NULL, "Ordinal" integer NOT NULL);
CREATE TABLE IF NOT EXISTS "RiskElements" ("ElementID" integer PRIMARY KEY, "Element" text NOT NULL,
  "BeginDate" timestamp NOT NULL, "EndDate" timestamp NOT NULL);
-- Exam types and their body areas/organ systems; an exam element with no system area is an
-- area or system of its own (the 1995 exam counts them).
CREATE TABLE IF NOT EXISTS "ExamTypes" ("ExamTypeID" integer PRIMARY KEY, "ExamType" text NOT NULL);
CREATE TABLE IF NOT EXISTS "ExamSystemAreas" ("SystemAreaID" integer PRIMARY KEY, "ExamTypeID" integer NOT NULL,
  "SystemArea" text NOT NULL, "Ordinal" integer NOT NULL);
ALTER TABLE "ExamElements" ADD COLUMN IF NOT EXISTS "SystemAreaID" integer;
-- The history, exam and decision levels (1 to 4) and the minutes an E/M code asks for, over a
-- period; an empty level is not asked for.
CREATE TABLE IF NOT EXISTS "CPTCodeLevels" ("Code" text NOT NULL, "ServiceTypeID" integer NOT NULL,
  "HistoryLevel" integer, "ExamLevel" integer, "DecisionLevel" integer, "Minutes" integer,
  "BeginDate" timestamp NOT NULL, "EndDate" timestamp NOT NULL, PRIMARY KEY ("Code", "ServiceTypeID", "BeginDate"));
-- The risk table's category (1 presenting problem, 2 diagnostic procedure, 3 management) and
-- level (1 minimal to 4 high) of a risk element.
CREATE TABLE IF NOT EXISTS "RiskElementLevels" ("ElementID" integer PRIMARY KEY, "CategoryID" integer NOT NULL,
  "LevelID" integer NOT NULL);

TRUNCATE "ServiceTypes", "CPTCodes", "Procedures", "DiagnosisCodes", "Modifiers", "Addons", "AddonPrimaries",
  "QuestionTypes", "OtherQuestions", "QuestionValidations", "HistoryElements", "ExamElements", "RiskElements",
  "ExamTypes", "ExamSystemAreas", "CPTCodeLevels", "RiskElementLevels";

-- HistoryScreenID: 1 standard history, 2 IPPE, 3 AWV. ParentID -1 is the top level.
INSERT INTO "ServiceTypes" VALUES
 (1000, -1, 'Office or Outpatient Visit', 1, 1, 1, false, 'Visits in the office or another outpatient setting.', '2000-01-01', '9999-12-31'),
 (10001, 1000, 'New Patient', 2, 1, 1, false, 'No professional service from the group in the last three years.', '2000-01-01', '9999-12-31'),
 (10002, 1000, 'Established Patient', 2, 1, 1, false, 'Seen by the group within the last three years.', '2000-01-01', '9999-12-31'),
 (1300, -1, 'Hospital Inpatient', 1, 1, 2, false, 'Services to patients admitted to the hospital.', '2000-01-01', '9999-12-31'),
 (1310, 1300, 'Initial Hospital Care', 2, 1, 2, false, 'First visit of the stay by this provider.', '2000-01-01', '9999-12-31'),
 (1320, 1300, 'Subsequent Hospital Care', 2, 1, 2, false, 'Later visits during the same stay.', '2000-01-01', '9999-12-31'),
 (2800, -1, 'Preventive Medicine', 1, 1, 0, false, 'Periodic check-ups without a presenting complaint.', '2000-01-01', '9999-12-31'),
 (2810, 2800, 'Preventive, New Patient', 2, 1, 0, false, 'Check-up of a patient new to the group.', '2000-01-01', '9999-12-31'),
 (2820, 2800, 'Preventive, Established Patient', 2, 1, 0, false, 'Check-up of a known patient.', '2000-01-01', '9999-12-31'),
 (3000, -1, 'Medicare Wellness', 1, 1, 0, false, 'Medicare preventive visits.', '2011-01-01', '9999-12-31'),
 (3010, 3000, 'Initial Preventive Physical Exam', 2, 2, 0, false, 'Once within the first year of Part B coverage.', '2011-01-01', '9999-12-31'),
 (3020, 3000, 'Annual Wellness Visit', 2, 3, 0, false, 'Yearly personalised prevention plan.', '2011-01-01', '9999-12-31'),
 (4100, -1, 'Telemedicine', 1, 1, 1, false, 'Visits held over audio and video.', '2020-03-01', '9999-12-31'),
 (41001, 4100, 'Telemedicine, Established Patient', 2, 1, 1, false, 'Remote visit with a known patient.', '2020-03-01', '9999-12-31'),
 (9000, -1, 'Problem with Documentation', 1, 1, 0, true, 'The record cannot support any service level.', '2000-01-01', '9999-12-31');

INSERT INTO "CPTCodes" VALUES
 ('99202', 10001, 'New patient visit, straightforward decisions', false, true, '2021-01-01', '9999-12-31'),
 ('99203', 10001, 'New patient visit, low complexity', false, true, '2000-01-01', '9999-12-31'),
 ('99204', 10001, 'New patient visit, moderate complexity', false, true, '2000-01-01', '9999-12-31'),
 ('99205', 10001, 'New patient visit, high complexity', false, true, '2000-01-01', '9999-12-31'),
 ('99211', 10002, 'Established patient visit, minimal, staff only', true, false, '2000-01-01', '9999-12-31'),
 ('99212', 10002, 'Established patient visit, straightforward', true, false, '2000-01-01', '9999-12-31'),
 ('99213', 10002, 'Established patient visit, low complexity', true, false, '2000-01-01', '9999-12-31'),
 ('99214', 10002, 'Established patient visit, moderate complexity', true, false, '2000-01-01', '9999-12-31'),
 ('99215', 10002, 'Established patient visit, high complexity', true, false, '2000-01-01', '9999-12-31'),
 ('99221', 1310, 'First hospital day, low level', false, true, '2000-01-01', '9999-12-31'),
 ('99222', 1310, 'First hospital day, middle level', false, true, '2000-01-01', '9999-12-31'),
 ('99223', 1310, 'First hospital day, high level', false, true, '2000-01-01', '9999-12-31'),
 ('99231', 1320, 'Later hospital day, low level', true, false, '2000-01-01', '9999-12-31'),
 ('99232', 1320, 'Later hospital day, middle level', true, false, '2000-01-01', '9999-12-31'),
 ('99233', 1320, 'Later hospital day, high level', true, false, '2000-01-01', '9999-12-31'),
 ('99385', 2810, 'Check-up, new patient, age 18 to 39', false, true, '2000-01-01', '9999-12-31'),
 ('99386', 2810, 'Check-up, new patient, age 40 to 64', false, true, '2000-01-01', '9999-12-31'),
 ('99395', 2820, 'Check-up, known patient, age 18 to 39', true, false, '2000-01-01', '9999-12-31'),
 ('99396', 2820, 'Check-up, known patient, age 40 to 64', true, false, '2000-01-01', '9999-12-31'),
 ('G0402', 3010, 'Welcome to Medicare exam', false, true, '2011-01-01', '9999-12-31'),
 ('G0438', 3020, 'First annual wellness visit', false, true, '2011-01-01', '9999-12-31'),
 ('G0439', 3020, 'Later annual wellness visit', true, false, '2011-01-01', '9999-12-31'),
 ('99212', 41001, 'Established patient visit, straightforward', true, false, '2020-03-01', '9999-12-31'),
 ('99213', 41001, 'Established patient visit, low complexity', true, false, '2020-03-01', '9999-12-31'),
 ('99214', 41001, 'Established patient visit, moderate complexity', true, false, '2020-03-01', '9999-12-31');

INSERT INTO "Procedures" VALUES
 ('11102', 'Skin biopsy by shave, first lesion', '2019-01-01', '9999-12-31'),
 ('17110', 'Wart removal, up to 14 lesions', '2000-01-01', '9999-12-31'),
 ('20610', 'Large joint injection or aspiration', '2000-01-01', '9999-12-31'),
 ('36415', 'Blood draw from a vein', '2000-01-01', '9999-12-31'),
 ('69210', 'Earwax removal with instruments', '2000-01-01', '9999-12-31'),
 ('81002', 'Urine dipstick test, no machine', '2000-01-01', '9999-12-31'),
 ('90471', 'Giving one vaccine by injection', '2000-01-01', '9999-12-31'),
 ('93000', 'Heart tracing with reading and report', '2000-01-01', '9999-12-31'),
 ('94640', 'Inhaled breathing treatment', '2000-01-01', '9999-12-31'),
 ('96127', 'Short behavioural screening form', '2015-01-01', '9999-12-31'),
 ('99406', 'Quit-smoking advice, 3 to 10 minutes', '2008-01-01', '9999-12-31'),
 ('99417', 'Extra time on a high level visit, each 15 minutes', '2021-01-01', '9999-12-31'),
 ('G2211', 'Ongoing care complexity add-on', '2024-01-01', '9999-12-31');

INSERT INTO "DiagnosisCodes" VALUES
 ('B34.9', 'Virus infection, not specified', 10, true, '2015-10-01', '9999-12-31'),
 ('E11', 'Type 2 diabetes (category)', 10, false, '2015-10-01', '9999-12-31'),
 ('E11.9', 'Type 2 diabetes with no complications', 10, true, '2015-10-01', '9999-12-31'),
 ('E66.9', 'Obesity, not specified', 10, true, '2015-10-01', '9999-12-31'),
 ('E78.5', 'High blood lipids, not specified', 10, true, '2015-10-01', '9999-12-31'),
 ('F32.A', 'Depression, not specified', 10, true, '2021-10-01', '9999-12-31'),
 ('F41.9', 'Anxiety, not specified', 10, true, '2015-10-01', '9999-12-31'),
 ('H61.23', 'Earwax blocking both ears', 10, true, '2015-10-01', '9999-12-31'),
 ('I10', 'High blood pressure', 10, true, '2015-10-01', '9999-12-31'),
 ('J06.9', 'Upper airway infection', 10, true, '2015-10-01', '9999-12-31'),
 ('J45.909', 'Asthma, not complicated', 10, true, '2015-10-01', '9999-12-31'),
 ('K21.9', 'Acid reflux without inflamed gullet', 10, true, '2015-10-01', '9999-12-31'),
 ('L03.90', 'Skin infection of the tissue, site not given', 10, true, '2015-10-01', '9999-12-31'),
 ('M54.50', 'Lower back pain', 10, true, '2021-10-01', '9999-12-31'),
 ('N39.0', 'Bladder or urinary infection', 10, true, '2015-10-01', '9999-12-31'),
 ('R05.9', 'Cough', 10, true, '2021-10-01', '9999-12-31'),
 ('R51.9', 'Headache', 10, true, '2020-10-01', '9999-12-31'),
 ('Z00.00', 'Adult check-up, nothing abnormal found', 10, true, '2015-10-01', '9999-12-31'),
 ('Z00.01', 'Adult check-up, abnormal finding', 10, true, '2015-10-01', '9999-12-31'),
 ('Z23', 'Visit for a vaccine', 10, true, '2015-10-01', '9999-12-31');

INSERT INTO "Modifiers" VALUES
 ('24', '2000-01-01', '9999-12-31'), ('25', '2000-01-01', '9999-12-31'), ('57', '2000-01-01', '9999-12-31'),
 ('59', '2000-01-01', '9999-12-31'), ('76', '2000-01-01', '9999-12-31'), ('95', '2017-01-01', '9999-12-31'),
 ('FS', '2022-01-01', '9999-12-31'), ('GC', '2000-01-01', '9999-12-31'), ('GE', '2000-01-01', '9999-12-31'),
 ('GT', '2000-01-01', '9999-12-31');

INSERT INTO "Addons" VALUES
 ('99417', 'Extra time on a high level visit, each 15 minutes', 'PROLONGED', 15, 4, '2021-01-01', '9999-12-31'),
 ('G2211', 'Ongoing care complexity add-on', 'COMPLEXITY', 0, 1, '2024-01-01', '9999-12-31');
INSERT INTO "AddonPrimaries" VALUES
 ('99417', '99205'), ('99417', '99215'),
 ('G2211', '99202'), ('G2211', '99203'), ('G2211', '99204'), ('G2211', '99205'),
 ('G2211', '99212'), ('G2211', '99213'), ('G2211', '99214'), ('G2211', '99215');

-- Question types by service type: 19 and 28 prolonged time, 23 split/shared, 36 first AWV,
-- 39 incident-to, 40 preventive split, 41 teaching physician.
INSERT INTO "QuestionTypes" VALUES
 (19, 1000, 'Prolonged Office or Other Outpatient', 'Office time past the top level', 'PT2021', false, '2021-01-01', '2022-12-31'),
 (28, 1000, 'Prolonged Services CPT/CMS', 'Time beyond the highest level', 'PT2023', false, '2023-01-01', '9999-12-31'),
 (28, 1300, 'Prolonged Services CPT/CMS', 'Time beyond the highest level', 'PT2023', false, '2023-01-01', '9999-12-31'),
 (23, 1000, 'Split/Shared', 'Visit shared by a physician and a practitioner', 'SS', false, '2022-01-01', '9999-12-31'),
 (23, 1300, 'Split/Shared', 'Visit shared by a physician and a practitioner', 'SS', false, '2022-01-01', '9999-12-31'),
 (36, 3020, 'Initial AWV', 'Whether this is the first wellness visit', 'AWV', true, '2011-01-01', '9999-12-31'),
 (39, 1000, 'Incident To', 'Service by staff billed under the physician', 'IT', false, '2000-01-01', '9999-12-31'),
 (40, 2800, 'Preventive Split', 'Problem treated during a check-up', 'PS', false, '2000-01-01', '9999-12-31'),
 (41, 1000, 'Teaching Physician', 'Resident involved in the visit', 'TP', false, '2000-01-01', '9999-12-31'),
 (41, 1300, 'Teaching Physician', 'Resident involved in the visit', 'TP', false, '2000-01-01', '9999-12-31');

-- Continue is the answer that opens the next question (NULL: either). Where question 1 has one, the
-- type's questions start unanswered (Yes and No); otherwise they start at No.
INSERT INTO "OtherQuestions" VALUES
 (19, 1, 'PT2021', 'Was total time on the date at least 15 minutes past the top level?', 'Prolonged', true, false, '2021-01-01', '2022-12-31'),
 (28, 1, 'PT2023', 'Was total time on the date at least 15 minutes past the top level?', 'Prolonged', true, false, '2023-01-01', '9999-12-31'),
 (28, 2, 'PT2023', 'Is the time spent documented in the note?', 'Documented', NULL, true, '2023-01-01', '9999-12-31'),
 (23, 1, 'SS', 'Did the physician do the substantive part of the visit?', 'Substantive', NULL, false, '2022-01-01', '9999-12-31'),
 (23, 2, 'SS', 'Are both providers named in the note?', 'Both named', NULL, false, '2022-01-01', '9999-12-31'),
 (36, 1, 'AWV', 'Is this the first wellness visit for the patient?', 'First', NULL, false, '2011-01-01', '9999-12-31'),
 (36, 2, 'AWV', 'Has the patient had a wellness visit before?', 'Repeat', NULL, false, '2011-01-01', '9999-12-31'),
 (39, 1, 'IT', 'Were the incident-to requirements met (physician plan of care, direct supervision)?', 'Incident to', true, false, '2000-01-01', '9999-12-31'),
 (40, 1, 'PS', 'Was a separate problem treated beyond the check-up?', 'Separate problem', NULL, false, '2000-01-01', '9999-12-31'),
 (40, 2, 'PS', 'Is the problem work documented apart from the check-up?', 'Separate note', NULL, false, '2000-01-01', '9999-12-31'),
 (41, 1, 'TP', 'Was the teaching physician present for the key portion?', 'Present', NULL, false, '2000-01-01', '9999-12-31'),
 (41, 2, 'TP', 'Did the teaching physician see the patient?', 'Saw patient', NULL, false, '2000-01-01', '9999-12-31'),
 (41, 3, 'TP', 'Is the attestation signed by the teaching physician?', 'Attested', NULL, true, '2000-01-01', '9999-12-31'),
 (41, 4, 'TP', 'Is the visit level at or below 99215 for the primary care exception?', 'Exception level', NULL, false, '2000-01-01', '9999-12-31');

INSERT INTO "QuestionValidations" VALUES
 (19, 1, 'Y', true, 'Prolonged', '99417', NULL, '2021-01-01', '2022-12-31'),
 (19, 2, 'N', false, '', NULL, '99417', '2021-01-01', '2022-12-31'),
 (28, 1, 'YY', true, 'Prolonged', '99417', NULL, '2023-01-01', '9999-12-31'),
 (28, 2, 'N-', false, '', NULL, '99417', '2023-01-01', '9999-12-31'),
 (28, 3, '-N', false, '', NULL, '99417', '2023-01-01', '9999-12-31'),
 (23, 1, 'YY', true, 'FS', 'FS', NULL, '2022-01-01', '9999-12-31'),
 (23, 2, 'N-', false, '', NULL, 'FS', '2022-01-01', '9999-12-31'),
 (36, 1, 'YN', true, 'Initial', 'G0438', NULL, '2011-01-01', '9999-12-31'),
 (36, 2, 'NY', true, 'Subsequent', 'G0439', NULL, '2011-01-01', '9999-12-31'),
 (39, 1, 'Y', true, 'Y', NULL, NULL, '2000-01-01', '9999-12-31'),
 (39, 2, 'N', false, 'N', NULL, NULL, '2000-01-01', '9999-12-31'),
 (40, 1, 'YY', true, '25', '25', NULL, '2000-01-01', '9999-12-31'),
 (40, 2, 'N-', false, '', NULL, '25', '2000-01-01', '9999-12-31'),
 (41, 1, 'YYY-', true, 'GC', 'GC', NULL, '2000-01-01', '9999-12-31'),
 (41, 2, 'N---', false, 'GE', 'GE', NULL, '2000-01-01', '9999-12-31');

INSERT INTO "HistoryElements" VALUES
 (1, 'Location'), (2, 'Quality'), (3, 'Severity'), (4, 'Duration'), (5, 'Timing'), (6, 'Context'),
 (7, 'Modifying factors'), (8, 'Associated signs and symptoms'),
 (20, 'Constitutional'), (21, 'Eyes'), (22, 'Ears, nose, mouth, throat'), (23, 'Cardiovascular'),
 (24, 'Respiratory'), (25, 'Gastrointestinal'), (26, 'Genitourinary'), (27, 'Musculoskeletal'),
 (28, 'Skin'), (29, 'Neurological'), (30, 'Psychiatric'),
 (40, 'Past history'), (41, 'Family history'), (42, 'Social history');

INSERT INTO "ExamElements" VALUES
 (1, 1, 'Vital signs', 1), (2, 1, 'General appearance', 2), (3, 1, 'Eyes', 3), (4, 1, 'Ears, nose and throat', 4),
 (5, 1, 'Neck', 5), (6, 1, 'Heart sounds', 6), (7, 1, 'Lungs', 7), (8, 1, 'Abdomen', 8), (9, 1, 'Skin', 9),
 (10, 1, 'Neurological', 10), (11, 1, 'Mood and affect', 11);

INSERT INTO "RiskElements" VALUES
 (1, 'Rest, gargles or simple dressings', '2000-01-01', '9999-12-31'),
 (2, 'Over-the-counter medicine', '2000-01-01', '9999-12-31'),
 (3, 'Prescription drug management', '2000-01-01', '9999-12-31'),
 (4, 'Minor surgery without risk factors', '2000-01-01', '9999-12-31'),
 (5, 'Decision about hospital admission', '2000-01-01', '9999-12-31'),
 (6, 'Drug needing close monitoring for toxicity', '2000-01-01', '9999-12-31'),
 (7, 'Limited treatment due to social factors', '2021-01-01', '9999-12-31');

-- History elements of the preventive screens: 50-59 IPPE, 60-69 AWV.
INSERT INTO "HistoryElements" VALUES
 (50, 'Medical and surgical history'), (51, 'Current medicines and supplements'), (52, 'Family history'),
 (53, 'Risk factors for depression'), (54, 'Functional ability and safety'),
 (60, 'Health risk assessment'), (61, 'Medical and family history'), (62, 'List of current providers and suppliers'),
 (63, 'Cognitive function'), (64, 'Depression screening'), (65, 'Functional ability and safety');

INSERT INTO "ExamTypes" VALUES (1, '1995 Body Areas and Organ Systems'), (2, '1997 General Multi-System');
INSERT INTO "ExamSystemAreas" VALUES
 (101, 2, 'Constitutional', 1), (102, 2, 'Eyes', 2), (103, 2, 'Ears, nose, mouth, throat', 3), (104, 2, 'Neck', 4),
 (105, 2, 'Respiratory', 5), (106, 2, 'Cardiovascular', 6), (107, 2, 'Gastrointestinal', 7), (108, 2, 'Skin', 8),
 (109, 2, 'Neurologic', 9), (110, 2, 'Psychiatric', 10);
INSERT INTO "ExamElements" VALUES
 (201, 2, 'Three vital signs', 1, 101), (202, 2, 'General appearance', 2, 101),
 (203, 2, 'Conjunctivae and lids', 1, 102), (204, 2, 'Pupils and irises', 2, 102),
 (205, 2, 'External ears and nose', 1, 103), (206, 2, 'Ear canals and drums', 2, 103), (207, 2, 'Lips, teeth and gums', 3, 103),
 (208, 2, 'Neck masses and symmetry', 1, 104), (209, 2, 'Thyroid', 2, 104),
 (210, 2, 'Respiratory effort', 1, 105), (211, 2, 'Listening to the lungs', 2, 105),
 (212, 2, 'Listening to the heart', 1, 106), (213, 2, 'Foot pulses', 2, 106), (214, 2, 'Legs for swelling', 3, 106),
 (215, 2, 'Abdomen for masses or tenderness', 1, 107), (216, 2, 'Liver and spleen', 2, 107),
 (217, 2, 'Looking at the skin', 1, 108), (218, 2, 'Feeling the skin', 2, 108),
 (219, 2, 'Cranial nerves', 1, 109), (220, 2, 'Deep tendon reflexes', 2, 109),
 (221, 2, 'Orientation', 1, 110), (222, 2, 'Mood and affect', 2, 110);

-- Levels: history 1 problem focused .. 4 comprehensive; exam the same; decision 1 straightforward .. 4 high.
INSERT INTO "CPTCodeLevels" VALUES
 ('99203', 10001, 3, 3, 2, 30, '2000-01-01', '2020-12-31'), ('99204', 10001, 4, 4, 3, 45, '2000-01-01', '2020-12-31'),
 ('99205', 10001, 4, 4, 4, 60, '2000-01-01', '2020-12-31'),
 ('99202', 10001, NULL, NULL, 1, 15, '2021-01-01', '9999-12-31'), ('99203', 10001, NULL, NULL, 2, 30, '2021-01-01', '9999-12-31'),
 ('99204', 10001, NULL, NULL, 3, 45, '2021-01-01', '9999-12-31'), ('99205', 10001, NULL, NULL, 4, 60, '2021-01-01', '9999-12-31'),
 ('99212', 10002, 1, 1, 1, 10, '2000-01-01', '2020-12-31'), ('99213', 10002, 2, 2, 2, 15, '2000-01-01', '2020-12-31'),
 ('99214', 10002, 3, 3, 3, 25, '2000-01-01', '2020-12-31'), ('99215', 10002, 4, 4, 4, 40, '2000-01-01', '2020-12-31'),
 ('99212', 10002, NULL, NULL, 1, 10, '2021-01-01', '9999-12-31'), ('99213', 10002, NULL, NULL, 2, 20, '2021-01-01', '9999-12-31'),
 ('99214', 10002, NULL, NULL, 3, 30, '2021-01-01', '9999-12-31'), ('99215', 10002, NULL, NULL, 4, 40, '2021-01-01', '9999-12-31'),
 ('99221', 1310, 3, 3, 1, 30, '2000-01-01', '9999-12-31'), ('99222', 1310, 4, 4, 3, 50, '2000-01-01', '9999-12-31'),
 ('99223', 1310, 4, 4, 4, 70, '2000-01-01', '9999-12-31'),
 ('99231', 1320, 1, 1, 1, 15, '2000-01-01', '9999-12-31'), ('99232', 1320, 2, 2, 3, 25, '2000-01-01', '9999-12-31'),
 ('99233', 1320, 3, 3, 4, 35, '2000-01-01', '9999-12-31'),
 ('99212', 41001, 1, 1, 1, 10, '2020-03-01', '2020-12-31'), ('99213', 41001, 2, 2, 2, 15, '2020-03-01', '2020-12-31'),
 ('99214', 41001, 3, 3, 3, 25, '2020-03-01', '2020-12-31'),
 ('99212', 41001, NULL, NULL, 1, 10, '2021-01-01', '9999-12-31'), ('99213', 41001, NULL, NULL, 2, 20, '2021-01-01', '9999-12-31'),
 ('99214', 41001, NULL, NULL, 3, 30, '2021-01-01', '9999-12-31');

-- A risk element retired at the end of 2022.
INSERT INTO "RiskElements" VALUES
 (8, 'Decision about emergency major surgery (wording before 2023)', '2000-01-01', '2022-12-31');
INSERT INTO "RiskElementLevels" VALUES
 (1, 3, 1), (2, 3, 2), (3, 3, 3), (4, 3, 2), (5, 3, 4), (6, 3, 4), (7, 3, 3), (8, 3, 4);

-- The code-set version, which Help > Check For Updates compares with the update server's.
CREATE TABLE IF NOT EXISTS databaseversion (version text NOT NULL);
DELETE FROM databaseversion;
INSERT INTO databaseversion VALUES ('1.0');

COMMIT;
